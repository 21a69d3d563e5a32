using Teigha.Geometry;

namespace Singletons
{
    internal static class CoordinateSystem3dInitializer
    {
        internal static void Initialize(ref CoordinateSystem3d coordinateSystem, Point3d origin, Vector3d xAxis, Vector3d yAxis) => coordinateSystem = new CoordinateSystem3d(origin, xAxis, yAxis);
    }
}
