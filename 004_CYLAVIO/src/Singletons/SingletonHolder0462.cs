using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder0462
    {
        internal static double Call(Edge2 edge) => edge.minZ;
    }
}
