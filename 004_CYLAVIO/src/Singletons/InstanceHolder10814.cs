using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder10814
    {
        internal static double Call(Edge2 edge) => edge.maxZ;
    }
}
