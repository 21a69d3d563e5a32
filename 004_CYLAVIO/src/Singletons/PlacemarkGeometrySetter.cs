namespace Singletons
{
    internal static class PlacemarkGeometrySetter
    {
        internal static void SetGeometry(SharpKml.Dom.Placemark placemark, SharpKml.Dom.Geometry geometry) => placemark.Geometry = geometry;
    }
}
