using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHTickSizeReader
    {
        internal static double GetValue(ProfileStyle style) => style.HTickSize;
        internal static double Invoke(ProfileStyle style) => style.HTickSize;
    }
}
