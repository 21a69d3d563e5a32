namespace Singletons
{
    internal static class OgrPointCounter
    {
        internal static int GetPointCount(OSGeo.OGR.Geometry geometry) => geometry.GetPointCount();
    }
}
