using CYLAVIO.Extensions;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PointsCentroidCalculator
    {
        internal static Point3d Get(Point3dCollection points) => points.getCentroid();
    }
}
