using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineDistanceParameterFinder
    {
        internal static double GetParameterAtDistance(Polyline polyline, double distance) => polyline.GetParameterAtDistance(distance);
    }
}
