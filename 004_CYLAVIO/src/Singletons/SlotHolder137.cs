namespace Singletons
{
    internal static class SlotHolder137
    {
        internal static SharpKml.Dom.IconStyle.IconLink CreateIconLink(System.Uri href) => new SharpKml.Dom.IconStyle.IconLink(href);
    }
}
