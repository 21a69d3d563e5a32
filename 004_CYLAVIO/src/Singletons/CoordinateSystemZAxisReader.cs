using Teigha.Geometry;

namespace Singletons
{
    internal static class CoordinateSystemZAxisReader
    {
        internal static Vector3d GetZAxis(ref CoordinateSystem3d coordinateSystem) => coordinateSystem.Zaxis;
    }
}
