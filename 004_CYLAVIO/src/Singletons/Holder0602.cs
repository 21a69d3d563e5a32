namespace Singletons
{
    internal static class Holder0602
    {
        internal static void SetIcon(SharpKml.Dom.IconStyle style, SharpKml.Dom.IconStyle.IconLink icon) => style.Icon = icon;
    }
}
