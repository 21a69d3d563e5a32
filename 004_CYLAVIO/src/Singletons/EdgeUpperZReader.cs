using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class EdgeUpperZReader
    {
        internal static double Call(Edge2 edge) => edge.maxZ;
    }
}
