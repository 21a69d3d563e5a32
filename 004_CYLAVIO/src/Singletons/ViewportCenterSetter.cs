using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewportCenterSetter
    {
        internal static void SetViewCenter(Viewport viewport, Point2d center) => viewport.ViewCenter = center;
    }
}
