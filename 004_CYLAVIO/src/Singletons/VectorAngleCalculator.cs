using Teigha.Geometry;

namespace Singletons
{
    internal static class VectorAngleCalculator
    {
        internal static double GetAngleTo(ref Vector3d vector, Vector3d other) => vector.GetAngleTo(other);
        internal static double Invoke(ref Vector3d vector, Plane plane) => vector.AngleOnPlane(plane);
    }
}
