namespace Singletons
{
    internal static class ZephyrHolder2
    {
        internal static int GetPointCount(OSGeo.OGR.Geometry geometry) => geometry.GetPointCount();
    }
}
