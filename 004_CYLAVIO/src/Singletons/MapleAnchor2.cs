namespace Singletons
{
    internal static class MapleAnchor2
    {
        internal static void SetGeometry(SharpKml.Dom.Placemark placemark, SharpKml.Dom.Geometry geometry) => placemark.Geometry = geometry;
    }
}
