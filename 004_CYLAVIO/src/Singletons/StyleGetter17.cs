using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StyleGetter17
    {
        internal static double Invoke(ProfileStyle style) => style.VTickSize;
    }
}
