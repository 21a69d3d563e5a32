using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder088
    {
        internal static double Call(Edge2 edge) => edge.minZ;
    }
}
