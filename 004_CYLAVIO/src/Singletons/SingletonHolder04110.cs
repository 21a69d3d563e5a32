using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder04110
    {
        internal static double GetParameterAtDistance(Polyline polyline, double distance) => polyline.GetParameterAtDistance(distance);
    }
}
