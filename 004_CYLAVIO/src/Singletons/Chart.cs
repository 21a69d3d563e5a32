namespace Singletons
{
    internal static class Chart
    {
        internal static void DisposeGeometry(OSGeo.OGR.Geometry geometry) => geometry.Dispose();
    }
}
