using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StaticHolder0235
    {
        internal static double GetValue(ProfileStyle style) => style.SlopeLabel_TH;
        internal static double Invoke(ProfileStyle style) => style.SlopeLabel_TH;
    }
}
