using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PointCollectionAreaCalculator
    {
        internal static double Call(Point3dCollection points) => points.getAreaFromPoint3dCollection();
        internal static double Compute(Point3dCollection points) => points.getAreaFromPoint3dCollection();
        internal static double GetPolygonArea(Point3dCollection points) => points.getAreaFromPoint3dCollection();
    }
}
