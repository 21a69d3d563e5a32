using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeVertexZGetter
    {
        internal static object Invoke(Vertice vertex) => vertex.Z;
    }
}
