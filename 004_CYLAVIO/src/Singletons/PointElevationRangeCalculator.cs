using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PointElevationRangeCalculator
    {
        internal static (double, double) Call(Point3dCollection points) => points.getMinMaxZ();
        internal static (double, double) Compute(Point3dCollection points) => points.getMinMaxZ();
        internal static (double, double) GetElevationRange(Point3dCollection points) => points.getMinMaxZ();
    }
}
