namespace Singletons
{
    internal static class OgrGeometryZReader
    {
        internal static double GetZ(OSGeo.OGR.Geometry geometry, int index) => geometry.GetZ(index);
    }
}
