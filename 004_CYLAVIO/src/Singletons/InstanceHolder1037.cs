using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder1037
    {
        internal static double GetValue(ProfileStyle style) => style.TitleTH;
        internal static double Invoke(ProfileStyle style) => style.TitleTH;
    }
}
