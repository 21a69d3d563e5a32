using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineBufferBuilder
    {
        // The closed band around the polyline at the offset distance.
        internal static Polyline GetBufferPolygon(Polyline polyline, double offset, int flag, bool round) => CYLAVIO.Extensions.PolylineExtension.getBufferPolygon(polyline, offset, flag, round);
    }
}
