using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Pebble5
    {
        internal static double Get(XSection section) => section.minZ;
    }
}
