namespace Singletons
{
    internal static class NtsPointYReader
    {
        internal static double GetY(NetTopologySuite.Geometries.Point point) => point.Y;
    }
}
