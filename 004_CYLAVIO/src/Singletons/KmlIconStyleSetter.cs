using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlIconStyleSetter
    {
        internal static void SetIconStyle(Style style, IconStyle iconStyle) => style.Icon = iconStyle;
    }
}
