using Teigha.Geometry;

namespace Singletons
{
    internal static class Holder0934
    {
        internal static double GetY(ref Vector3d vector) => vector.Y;
    }
}
