using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvElevationTextReader
    {
        internal static string GetElevationText(offElv point) => point.txtElevation;
    }
}
