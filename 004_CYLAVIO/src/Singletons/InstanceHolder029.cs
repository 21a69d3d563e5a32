using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder029
    {
        internal static Vector3d GetViewDirection(Viewport viewport) => viewport.ViewDirection;
    }
}
