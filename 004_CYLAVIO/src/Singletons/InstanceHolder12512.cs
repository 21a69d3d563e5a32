using NetTopologySuite.Geometries;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder12512
    {
        internal static Polygon ToPolygon(Polyline polyline) => new Polygon(new LinearRing(CYLAVIO.Extensions.NTS_Extensions.ToNtsClosedRing(polyline)));
    }
}
