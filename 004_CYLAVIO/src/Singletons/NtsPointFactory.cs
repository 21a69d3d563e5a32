namespace Singletons
{
    internal static class NtsPointFactory
    {
        internal static NetTopologySuite.Geometries.Point CreatePoint(double x, double y, double z) => new NetTopologySuite.Geometries.Point(x, y, z);
    }
}
