using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Sentinel1365
    {
        internal static void SetViewCenter(Viewport viewport, Point2d center) => viewport.ViewCenter = center;
    }
}
