namespace Singletons
{
    internal static class GeometryPointReader
    {
        internal static void GetPoint(OSGeo.OGR.Geometry geometry, int index, double[] point) => geometry.GetPoint(index, point);
    }
}
