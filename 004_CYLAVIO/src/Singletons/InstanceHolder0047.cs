using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder0047
    {
        internal static double GetEasting(offElv point) => point.x;
    }
}
