using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewportCenterPointReader
    {
        internal static Point3d GetCenterPoint(Viewport viewport) => viewport.CenterPoint;
    }
}
