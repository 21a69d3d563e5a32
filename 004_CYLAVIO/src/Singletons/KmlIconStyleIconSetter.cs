namespace Singletons
{
    internal static class KmlIconStyleIconSetter
    {
        internal static void SetIcon(SharpKml.Dom.IconStyle style, SharpKml.Dom.IconStyle.IconLink icon) => style.Icon = icon;
    }
}
