using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder0514
    {
        internal static double GetLength(ref Vector3d vector) => vector.Length;
    }
}
