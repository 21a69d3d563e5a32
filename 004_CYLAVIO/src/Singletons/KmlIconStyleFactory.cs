namespace Singletons
{
    internal static class KmlIconStyleFactory
    {
        internal static SharpKml.Dom.IconStyle CreateIconStyle() => new SharpKml.Dom.IconStyle();
    }
}
