using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CurveEndPointReader
    {
        internal static Point3d Get(Curve curve) => curve.EndPoint;
        internal static Point3d GetEndPoint(Curve curve) => curve.EndPoint;
    }
}
