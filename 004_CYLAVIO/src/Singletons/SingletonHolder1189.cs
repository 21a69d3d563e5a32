using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder1189
    {
        internal static double GetElevation(Polyline polyline) => polyline.Elevation;
        internal static double GetLayer(Polyline polyline) => polyline.Elevation;
        internal static double GetScale(Polyline polyline) => polyline.Elevation;
        internal static double GetStartValue(Polyline polyline) => polyline.Elevation;
    }
}
