namespace Singletons
{
    internal static class NtsPointZReader
    {
        internal static double GetZ(NetTopologySuite.Geometries.Point point) => point.Z;
    }
}
