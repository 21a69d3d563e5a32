using Teigha.Geometry;

namespace Singletons
{
    internal static class ZAxisVectorGetter
    {
        internal static Vector3d GetDirection() => Vector3d.ZAxis;
        internal static Vector3d GetRotationAxis() => Vector3d.ZAxis;
        internal static Vector3d GetZAxis() => Vector3d.ZAxis;
    }
}
