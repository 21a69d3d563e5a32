using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StaticHolder0545
    {
        internal static void SetY(offElv point, double y) => point.y = y;
    }
}
