namespace Singletons
{
    internal static class OgrGeometryFactory
    {
        internal static OSGeo.OGR.Geometry CreateGeometry(OSGeo.OGR.wkbGeometryType type) => new OSGeo.OGR.Geometry(type);
    }
}
