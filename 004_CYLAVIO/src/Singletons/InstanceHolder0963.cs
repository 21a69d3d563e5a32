using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0963
    {
        internal static Vector3d GetXAxis(ref CoordinateSystem3d coordinateSystem) => coordinateSystem.Xaxis;
    }
}
