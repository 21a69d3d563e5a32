using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class LatLonFactory
    {
        internal static LatLon Create(double latitude, double longitude) => new LatLon(latitude, longitude);
        internal static LatLon CreateLatLon(double latitude, double longitude) => new LatLon(latitude, longitude);
    }
}
