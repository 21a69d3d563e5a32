using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel1086
    {
        internal static double Invoke(ProfileStyle style) => style.annoScale;
    }
}
