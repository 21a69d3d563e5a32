using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder05814
    {
        internal static double Call(Edge2 edge) => edge.maxZ;
    }
}
