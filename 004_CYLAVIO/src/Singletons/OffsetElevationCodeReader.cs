using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationCodeReader
    {
        internal static string GetLeftWidth(offElv point) => point.code;
    }
}
