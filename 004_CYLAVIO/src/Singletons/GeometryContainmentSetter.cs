namespace Singletons
{
    internal static class GeometryContainmentSetter
    {
        internal static int AddGeometry(OSGeo.OGR.Geometry geometry, OSGeo.OGR.Geometry part) => geometry.AddGeometry(part);
    }
}
