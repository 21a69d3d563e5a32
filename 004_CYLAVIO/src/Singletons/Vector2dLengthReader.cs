using Teigha.Geometry;

namespace Singletons
{
    internal static class Vector2dLengthReader
    {
        internal static double GetLength(ref Vector2d vector) => vector.Length;
        internal static double Measure(ref Vector2d vector) => vector.Length;
    }
}
