namespace Singletons
{
    internal static class SingletonHolder11512
    {
        internal static SharpKml.Dom.IconStyle CreateIconStyle() => new SharpKml.Dom.IconStyle();
    }
}
