using Teigha.Geometry;

namespace Singletons
{
    internal static class Vector3dScaler
    {
        internal static Vector3d Scale(Vector3d vector, double factor) => vector * factor;
    }
}
