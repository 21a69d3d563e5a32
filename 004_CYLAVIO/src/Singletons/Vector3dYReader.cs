using Teigha.Geometry;

namespace Singletons
{
    internal static class Vector3dYReader
    {
        internal static double GetY(ref Vector3d vector) => vector.Y;
    }
}
