namespace Singletons
{
    internal static class KmlIconLinkFactory
    {
        internal static SharpKml.Dom.IconStyle.IconLink CreateIconLink(System.Uri href) => new SharpKml.Dom.IconStyle.IconLink(href);
    }
}
