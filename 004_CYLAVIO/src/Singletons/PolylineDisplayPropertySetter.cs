using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineDisplayPropertySetter
    {
        internal static void SetClosed(Polyline polyline, bool closed) => polyline.Closed = closed;
        internal static void SetElevation(Polyline polyline, double elevation) => polyline.Elevation = elevation;
        internal static void SetLayer(Polyline polyline, string layer) => polyline.Layer = layer;
        internal static void SetLinetypeScale(Polyline polyline, double scale) => polyline.LinetypeScale = scale;
    }
}
