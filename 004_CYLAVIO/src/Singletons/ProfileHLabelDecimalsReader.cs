using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHLabelDecimalsReader
    {
        internal static int GetCount(ProfileStyle style) => style.HLabelNOD;
        internal static int Invoke(ProfileStyle style) => style.HLabelNOD;
    }
}
