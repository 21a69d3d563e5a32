using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CircleSegmentedPolylineConverter
    {
        internal static Polyline CircleToPolyline(Circle circle, int nodes) => circle.ToPolyline(nodes);
        internal static Polyline ToPolyline(Circle circle, int nodes) => circle.ToPolyline(nodes);
    }
}
