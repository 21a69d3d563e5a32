namespace Singletons
{
    internal static class GpxTrackPointLatitudeSetter
    {
        internal static void SetLatitude(Gpx.GpxTrackPoint point, double latitude) => point.Latitude = latitude;
    }
}
