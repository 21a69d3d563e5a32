namespace Singletons
{
    internal static class SharedHolder078
    {
        internal static void SetElevation(Gpx.GpxTrackPoint point, double? elevation) => point.Elevation = elevation;
    }
}
