using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewportTargetSetter
    {
        internal static void SetViewTarget(Viewport viewport, Point3d target) => viewport.ViewTarget = target;
    }
}
