using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CurveStartPointReader
    {
        internal static Point3d Get(Curve curve) => curve.StartPoint;
        internal static Point3d GetStartPoint(Curve curve) => curve.StartPoint;
    }
}
