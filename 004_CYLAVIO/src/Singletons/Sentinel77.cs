using SharpKml.Dom;

namespace Singletons
{
    internal static class Sentinel77
    {
        internal static void SetIconStyle(Style style, IconStyle iconStyle) => style.Icon = iconStyle;
    }
}
