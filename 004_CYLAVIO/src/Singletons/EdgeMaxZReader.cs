using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class EdgeMaxZReader
    {
        internal static double Call(Edge2 edge) => edge.maxZ;
    }
}
