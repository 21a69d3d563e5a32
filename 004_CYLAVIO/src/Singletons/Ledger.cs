namespace Singletons
{
    internal static class Ledger
    {
        internal static double GetX(NetTopologySuite.Geometries.Point point) => point.X;
    }
}
