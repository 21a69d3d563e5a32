namespace Singletons
{
    internal static class SingletonHolder0817
    {
        internal static SharpKml.Dom.Placemark CreatePlacemark() => new SharpKml.Dom.Placemark();
    }
}
