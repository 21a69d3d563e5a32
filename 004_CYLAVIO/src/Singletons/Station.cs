namespace Singletons
{
    internal static class Station
    {
        internal static void SetLatitude(Gpx.GpxTrackPoint point, double latitude) => point.Latitude = latitude;
    }
}
