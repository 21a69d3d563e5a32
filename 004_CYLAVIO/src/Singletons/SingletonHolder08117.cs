namespace Singletons
{
    internal static class SingletonHolder08117
    {
        internal static NetTopologySuite.Geometries.Polygon CreatePolygon(NetTopologySuite.Geometries.LinearRing shell) => new NetTopologySuite.Geometries.Polygon(shell);
    }
}
