using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder0395
    {
        internal static string GetLeftSlope(offElv point) => point.PID;
    }
}
