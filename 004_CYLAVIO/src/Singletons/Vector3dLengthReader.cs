using Teigha.Geometry;

namespace Singletons
{
    internal static class Vector3dLengthReader
    {
        internal static double GetLength(ref Vector3d vector) => vector.Length;
    }
}
