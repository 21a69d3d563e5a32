using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapeVertexCounter
    {
        internal static int Get(Vertices vertices) => vertices.Count;
    }
}
