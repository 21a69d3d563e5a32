using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVerticalTickSizeReader
    {
        internal static double Invoke(ProfileStyle style) => style.VTickSize;
    }
}
