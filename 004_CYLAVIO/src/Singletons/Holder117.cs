using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder117
    {
        internal static double GetValue(ProfileStyle style) => style.HTickSize;
        internal static double Invoke(ProfileStyle style) => style.HTickSize;
    }
}
