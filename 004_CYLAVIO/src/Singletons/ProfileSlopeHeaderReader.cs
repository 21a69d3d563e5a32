using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileSlopeHeaderReader
    {
        // the header of the slope band
        internal static string GetText(ProfileStyle style) => style.SlopeLabel_Header;
        internal static string Invoke(ProfileStyle style) => style.SlopeLabel_Header;
    }
}
