using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class EdgeMinElevationGetter
    {
        internal static double Call(Edge2 edge) => edge.minZ;
    }
}
