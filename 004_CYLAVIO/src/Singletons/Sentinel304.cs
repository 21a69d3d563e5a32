using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class Sentinel304
    {
        internal static Vertice Get(Vertices vertices, int index) => vertices[index];
    }
}
