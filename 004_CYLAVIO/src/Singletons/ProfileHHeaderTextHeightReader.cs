using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHHeaderTextHeightReader
    {
        internal static double GetValue(ProfileStyle style) => style.Hheader_TH;
        internal static double Invoke(ProfileStyle style) => style.Hheader_TH;
    }
}
