using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CircleCenterSetter
    {
        internal static void SetCenter(Circle circle, Point3d center) => circle.Center = center;
    }
}
