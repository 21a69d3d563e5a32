using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ElevationBandHeaderGetter
    {
        // the header of the elevation band
        internal static string GetText(ProfileStyle style) => style.ElevationLabel_Header;
        internal static string Invoke(ProfileStyle style) => style.ElevationLabel_Header;
    }
}
