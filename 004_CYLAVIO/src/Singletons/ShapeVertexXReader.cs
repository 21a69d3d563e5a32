using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeVertexXReader
    {
        internal static double Get(Vertice vertex) => vertex.X;
        internal static double Invoke(Vertice vertex) => vertex.X;
    }
}
