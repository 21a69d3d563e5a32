using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PointMeanElevationCalculator
    {
        internal static double Compute(Point3dCollection points, double level) => points.getMeanElevationFromPoint3dCollection(level);
    }
}
