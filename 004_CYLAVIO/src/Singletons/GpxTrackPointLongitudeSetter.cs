using Gpx;

namespace Singletons
{
    internal static class GpxTrackPointLongitudeSetter
    {
        internal static void SetLongitude(GpxTrackPoint trackPoint, double longitude) => trackPoint.Longitude = longitude;
    }
}
