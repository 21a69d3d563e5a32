namespace Singletons
{
    internal static class KmlPlacemarkFactory
    {
        internal static SharpKml.Dom.Placemark CreatePlacemark() => new SharpKml.Dom.Placemark();
    }
}
