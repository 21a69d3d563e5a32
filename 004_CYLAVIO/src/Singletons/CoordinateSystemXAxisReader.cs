using Teigha.Geometry;

namespace Singletons
{
    internal static class CoordinateSystemXAxisReader
    {
        internal static Vector3d GetXAxis(ref CoordinateSystem3d coordinateSystem) => coordinateSystem.Xaxis;
    }
}
