namespace Singletons
{
    internal static class OgrGeometryDisposer
    {
        internal static void DisposeGeometry(OSGeo.OGR.Geometry geometry) => geometry.Dispose();
    }
}
