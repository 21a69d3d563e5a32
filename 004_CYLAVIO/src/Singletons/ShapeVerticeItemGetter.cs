using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeVerticeItemGetter
    {
        internal static Vertice Get(Vertices vertices, int index) => vertices[index];
    }
}
