using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class InstanceHolder06713
    {
        internal static double GetZ(Coordinate coordinate) => coordinate.Z;
    }
}
