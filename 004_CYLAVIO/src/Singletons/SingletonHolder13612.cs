using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder13612
    {
        internal static Vector3d GetReferenceVector(CircularArc3d arc) => arc.ReferenceVector;
    }
}
