using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder04517
    {
        // the polyline's geometry, made into a new curve by the caller
        internal static Curve3d ToCurve(Polyline2d polyline) => polyline.GetGeCurve();
    }
}
