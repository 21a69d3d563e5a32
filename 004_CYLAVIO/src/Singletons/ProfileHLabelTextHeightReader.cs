using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHLabelTextHeightReader
    {
        internal static double GetValue(ProfileStyle style) => style.HLabel_TH;
        internal static double Invoke(ProfileStyle style) => style.HLabel_TH;
    }
}
