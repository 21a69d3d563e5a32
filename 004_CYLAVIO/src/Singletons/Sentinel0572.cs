using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel0572
    {
        internal static string GetLeftWidth(offElv point) => point.code;
    }
}
