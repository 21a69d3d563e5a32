using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class RayBasePointSetter
    {
        internal static void SetBasePoint(Ray ray, Point3d point) => ray.BasePoint = point;
    }
}
