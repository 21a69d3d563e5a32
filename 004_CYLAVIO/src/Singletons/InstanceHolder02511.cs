using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder02511
    {
        internal static double Invoke(ProfileStyle style) => style.ElevationLabel_TH;
    }
}
