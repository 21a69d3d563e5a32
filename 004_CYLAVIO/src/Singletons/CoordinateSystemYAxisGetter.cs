using Teigha.Geometry;

namespace Singletons
{
    internal static class CoordinateSystemYAxisGetter
    {
        internal static Vector3d GetYAxis(ref CoordinateSystem3d coordinateSystem) => coordinateSystem.Yaxis;
    }
}
