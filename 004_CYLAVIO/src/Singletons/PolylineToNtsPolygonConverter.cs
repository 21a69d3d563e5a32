using NetTopologySuite.Geometries;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineToNtsPolygonConverter
    {
        internal static Polygon ToPolygon(Polyline polyline) => new Polygon(new LinearRing(CYLAVIO.Extensions.NTS_Extensions.ToNtsClosedRing(polyline)));
    }
}
