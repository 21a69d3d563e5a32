namespace Singletons
{
    internal static class GpxTrackPointFactory
    {
        internal static Gpx.GpxTrackPoint Create() => new Gpx.GpxTrackPoint();
    }
}
