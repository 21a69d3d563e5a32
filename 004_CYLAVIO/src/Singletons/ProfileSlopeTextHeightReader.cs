using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileSlopeTextHeightReader
    {
        internal static double GetValue(ProfileStyle style) => style.SlopeLabel_TH;
        internal static double Invoke(ProfileStyle style) => style.SlopeLabel_TH;
    }
}
