using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SplineToPolylineConverter
    {
        internal static Curve ToPolyline(Spline spline) => spline.ToPolyline();
    }
}
