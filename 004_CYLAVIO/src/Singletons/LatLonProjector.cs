using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class LatLonProjector
    {
        internal static projXY Project(LatLon position, Ellipsoid ellipsoid, TRF frame, Projection projection, UnitLANNODEX unit) => position.convertLatLonToProj(ellipsoid, frame, projection, unit);
    }
}
