using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvElevationTextReader
    {
        internal static string GetRightWidth(offElv point) => point.txtElevation;
    }
}
