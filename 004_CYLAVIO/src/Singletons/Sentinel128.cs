using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Sentinel128
    {
        internal static Point3d GetCenterPoint(Viewport viewport) => viewport.CenterPoint;
    }
}
