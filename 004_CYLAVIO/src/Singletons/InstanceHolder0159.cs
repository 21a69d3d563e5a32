using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0159
    {
        internal static void SetCenterPoint(ViewTableRecord view, Point2d center) => view.CenterPoint = center;
    }
}
