using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class EdgeMinZReader
    {
        internal static double Call(Edge2 edge) => edge.minZ;
    }
}
