using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CurveParameterAtPointReader
    {
        internal static double GetDistanceAtPoint(Curve curve, Point3d point) => curve.GetDistAtPoint(point);
        internal static double GetParameterAtPoint(Curve curve, Point3d point) => curve.GetParameterAtPoint(point);
        internal static double Invoke(Curve curve, Point3d point) => curve.GetParameterAtPoint(point);
    }
}
