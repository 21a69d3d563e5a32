using Teigha.Geometry;

namespace Singletons
{
    internal static class Sentinel61
    {
        internal static Vector3d Scale(Vector3d vector, double factor) => vector * factor;
    }
}
