using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Polyline2dSplineGetter
    {
        // the polyline's spline, made into a new polyline by the caller
        internal static Spline ToCurve(Polyline2d polyline) => polyline.Spline;
    }
}
