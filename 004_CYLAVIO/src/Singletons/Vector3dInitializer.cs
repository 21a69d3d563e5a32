using Teigha.Geometry;

namespace Singletons
{
    internal static class Vector3dInitializer
    {
        internal static void Initialize(ref Vector3d vector, double x, double y, double z) => vector = new Vector3d(x, y, z);
    }
}
