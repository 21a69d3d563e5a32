using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class RaySecondPointSetter
    {
        internal static void SetSecondPoint(Ray ray, Point3d point) => ray.SecondPoint = point;
    }
}
