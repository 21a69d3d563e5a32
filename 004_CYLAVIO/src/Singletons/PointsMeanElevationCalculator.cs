using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PointsMeanElevationCalculator
    {
        internal static double GetAverageElevation(Point3dCollection points) => points.getMeanElevationFromPoint3dCollection();
    }
}
