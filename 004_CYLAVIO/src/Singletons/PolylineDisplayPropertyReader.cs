using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineDisplayPropertyReader
    {
        internal static double GetElevation(Polyline polyline) => polyline.Elevation;
        internal static string GetLayer(Polyline polyline) => polyline.Layer;
        internal static double GetScale(Polyline polyline) => polyline.LinetypeScale;
    }
}
