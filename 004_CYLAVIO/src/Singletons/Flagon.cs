using Teigha.Geometry;

namespace Singletons
{
    internal static class Flagon
    {
        internal static Vector3d GetZAxis(ref CoordinateSystem3d coordinateSystem) => coordinateSystem.Zaxis;
    }
}
