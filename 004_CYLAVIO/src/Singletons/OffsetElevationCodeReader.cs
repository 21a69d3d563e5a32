using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationCodeReader
    {
        internal static string GetCode(offElv point) => point.code;
    }
}
