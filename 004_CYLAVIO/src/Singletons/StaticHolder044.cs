using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class StaticHolder044
    {
        internal static object Invoke(Vertice vertex) => vertex.Z;
    }
}
