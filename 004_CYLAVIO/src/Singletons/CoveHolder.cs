namespace Singletons
{
    internal static class CoveHolder
    {
        internal static Gpx.GpxTrackPoint Create() => new Gpx.GpxTrackPoint();
    }
}
