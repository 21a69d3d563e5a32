using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewportDirectionSetter
    {
        internal static void SetViewDirection(Viewport viewport, Vector3d direction) => viewport.ViewDirection = direction;
    }
}
