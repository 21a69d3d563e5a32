using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class MeanElevationAboveBelowCalculator
    {
        internal static double Call(Point3dCollection points, double level, bool above) => points.getMeanElevationFromPoint3dCollection(level, above);
        internal static double Compute(Point3dCollection points, double level, bool above) => points.getMeanElevationFromPoint3dCollection(level, above);
    }
}
