using NetTopologySuite.Geometries;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineLinearRingConverter
    {
        internal static LinearRing CreateLinearRing(Polyline polyline) => new LinearRing(CYLAVIO.Extensions.NTS_Extensions.ToNtsClosedRing(polyline));
    }
}
