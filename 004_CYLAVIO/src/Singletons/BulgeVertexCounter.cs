using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class BulgeVertexCounter
    {
        internal static int Get(Parts parts) => parts.Count;
    }
}
