using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder07211
    {
        internal static void SetViewTarget(Viewport viewport, Point3d target) => viewport.ViewTarget = target;
    }
}
