using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0947
    {
        internal static Polyline CreateCenterPolyline(Polyline first, Polyline second, int pointCount, double weight) => CYLAVIO.Helpers.CenterLineHelper.GetCenterLinebetweenPolylines(first, second, pointCount, weight);
    }
}
