using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CenterlineBetweenPolylinesBuilder
    {
        internal static Polyline CreateCenterPolyline(Polyline first, Polyline second, int pointCount, double weight) => CYLAVIO.Helpers.CenterLineHelper.GetCenterLinebetweenPolylines(first, second, pointCount, weight);
    }
}
