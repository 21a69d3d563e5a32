using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder07210
    {
        internal static Vector3d GetYAxis(ref CoordinateSystem3d coordinateSystem) => coordinateSystem.Yaxis;
    }
}
