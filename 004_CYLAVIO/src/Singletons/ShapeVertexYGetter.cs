using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeVertexYGetter
    {
        internal static double Get(Vertice vertex) => vertex.Y;
        internal static double Invoke(Vertice vertex) => vertex.Y;
    }
}
