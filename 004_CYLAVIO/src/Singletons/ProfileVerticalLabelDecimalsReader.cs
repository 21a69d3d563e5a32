using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVerticalLabelDecimalsReader
    {
        internal static int GetCount(ProfileStyle style) => style.VLabelNOD;
        internal static int Invoke(ProfileStyle style) => style.VLabelNOD;
    }
}
