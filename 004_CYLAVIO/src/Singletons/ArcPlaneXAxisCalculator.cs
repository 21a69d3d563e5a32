using Teigha.Geometry;

namespace Singletons
{
    internal static class ArcPlaneXAxisCalculator
    {
        // The X axis of the plane through center with that normal (the arbitrary-axis rule), from which an arc's angles run.
        internal static Vector3d GetVector(Point3d center, Vector3d normal) => new Plane(center, normal).GetCoordinateSystem().Xaxis;
    }
}
