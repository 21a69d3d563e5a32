using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder1377
    {
        internal static int GetCount(ProfileStyle style) => style.HLabelNOD;
        internal static int Invoke(ProfileStyle style) => style.HLabelNOD;
    }
}
