using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder091
    {
        internal static double Invoke(ProfileStyle style) => style.RDLabel_TH;
    }
}
