namespace Singletons
{
    internal static class OgrGeometryPointAdder
    {
        internal static void AddPoint2D(OSGeo.OGR.Geometry geometry, double x, double y) => geometry.AddPoint_2D(x, y);
    }
}
