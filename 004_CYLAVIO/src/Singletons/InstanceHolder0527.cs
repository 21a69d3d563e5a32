using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0527
    {
        internal static void Initialize(ref CoordinateSystem3d coordinateSystem, Point3d origin, Vector3d xAxis, Vector3d yAxis) => coordinateSystem = new CoordinateSystem3d(origin, xAxis, yAxis);
    }
}
