namespace Singletons
{
    internal static class NtsPointXReader
    {
        internal static double GetX(NetTopologySuite.Geometries.Point point) => point.X;
    }
}
