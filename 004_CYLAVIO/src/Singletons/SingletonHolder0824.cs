using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder0824
    {
        internal static double GetValue(ProfileStyle style) => style.VLabel_TH;
        internal static double Invoke(ProfileStyle style) => style.VLabel_TH;
    }
}
