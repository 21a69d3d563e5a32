using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class VerticalLabelTextHeightGetter
    {
        internal static double GetValue(ProfileStyle style) => style.VLabel_TH;
        internal static double Invoke(ProfileStyle style) => style.VLabel_TH;
    }
}
