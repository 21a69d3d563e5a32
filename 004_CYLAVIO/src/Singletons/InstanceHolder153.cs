using Gpx;

namespace Singletons
{
    internal static class InstanceHolder153
    {
        internal static void SetLongitude(GpxTrackPoint trackPoint, double longitude) => trackPoint.Longitude = longitude;
    }
}
