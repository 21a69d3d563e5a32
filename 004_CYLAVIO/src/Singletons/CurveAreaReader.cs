using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurveAreaReader
    {
        internal static double GetArea(Polyline polyline) => polyline.Area;
        internal static double GetValue(Curve curve) => curve.Area;
    }
}
