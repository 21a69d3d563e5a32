using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewportCenter
    {
        internal static Point3d GetViewTarget(Viewport viewport) => viewport.ViewTarget;
    }
}
