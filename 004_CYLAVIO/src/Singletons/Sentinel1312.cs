using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Sentinel1312
    {
        internal static void SetViewDirection(Viewport viewport, Vector3d direction) => viewport.ViewDirection = direction;
    }
}
