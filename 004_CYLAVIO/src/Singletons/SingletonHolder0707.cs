using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder0707
    {
        internal static Vector3d Add(Vector3d vector, Vector3d other) => vector + other;
    }
}
