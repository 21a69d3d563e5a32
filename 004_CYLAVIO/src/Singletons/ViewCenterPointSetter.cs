using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewCenterPointSetter
    {
        internal static void SetCenterPoint(ViewTableRecord view, Point2d center) => view.CenterPoint = center;
    }
}
