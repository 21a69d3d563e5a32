using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SentinelOneHundredThirtyFour
    {
        internal static Point3d GetClosestPointTo(Curve curve, Point3d point, bool extend) => curve.GetClosestPointTo(point, extend);
        internal static Point3d c1a8c568b5b03345b26cc839fbae76844(Curve curve, Point3d point, bool extend) => curve.GetClosestPointTo(point, extend);
    }
}
