using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StyleGetter21
    {
        internal static double Invoke(ProfileStyle style) => style.VHeader_TH;
    }
}
