using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileChainageLabelHeightReader
    {
        internal static double Invoke(ProfileStyle style) => style.RDLabel_TH;
    }
}
