using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class RibbonToken
    {
        internal static void SetSecondary(offElv point, string value) => point.PID = value;
    }
}
