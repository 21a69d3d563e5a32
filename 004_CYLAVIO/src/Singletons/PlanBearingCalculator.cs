using Teigha.Geometry;

namespace Singletons
{
    internal static class PlanBearingCalculator
    {
        internal static double GetAngle(Point3d from, Point3d to) => new Vector2d(to.X - from.X, to.Y - from.Y).Angle;
    }
}
