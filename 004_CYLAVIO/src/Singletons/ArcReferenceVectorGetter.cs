using Teigha.Geometry;

namespace Singletons
{
    internal static class ArcReferenceVectorGetter
    {
        internal static Vector3d GetReferenceVector(CircularArc3d arc) => arc.ReferenceVector;
    }
}
