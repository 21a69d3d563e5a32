using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileAnnotationScaleReader
    {
        internal static double Invoke(ProfileStyle style) => style.annoScale;
    }
}
