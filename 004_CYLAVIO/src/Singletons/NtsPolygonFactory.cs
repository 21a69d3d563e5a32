namespace Singletons
{
    internal static class NtsPolygonFactory
    {
        internal static NetTopologySuite.Geometries.Polygon CreatePolygon(NetTopologySuite.Geometries.LinearRing shell) => new NetTopologySuite.Geometries.Polygon(shell);
    }
}
