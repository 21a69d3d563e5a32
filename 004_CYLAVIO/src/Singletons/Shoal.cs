namespace Singletons
{
    internal static class Shoal
    {
        internal static double GetY(NetTopologySuite.Geometries.Point point) => point.Y;
    }
}
