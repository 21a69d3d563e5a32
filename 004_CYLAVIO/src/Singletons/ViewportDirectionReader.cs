using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewportDirectionReader
    {
        internal static Vector3d GetViewDirection(Viewport viewport) => viewport.ViewDirection;
    }
}
