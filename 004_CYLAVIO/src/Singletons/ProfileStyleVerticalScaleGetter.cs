using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStyleVerticalScaleGetter
    {
        internal static double Invoke(ProfileStyle style) => style.VerticalScale;
    }
}
