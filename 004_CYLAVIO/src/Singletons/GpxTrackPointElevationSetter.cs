namespace Singletons
{
    internal static class GpxTrackPointElevationSetter
    {
        internal static void SetElevation(Gpx.GpxTrackPoint point, double? elevation) => point.Elevation = elevation;
    }
}
