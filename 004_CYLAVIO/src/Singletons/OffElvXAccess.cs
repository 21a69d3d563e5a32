using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvXAccess
    {
        internal static void SetX(offElv point, double x) => point.x = x;
    }
}
