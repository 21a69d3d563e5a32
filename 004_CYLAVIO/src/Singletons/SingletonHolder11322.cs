namespace Singletons
{
    internal static class SingletonHolder11322
    {
        internal static OSGeo.OGR.Geometry CreateGeometry(OSGeo.OGR.wkbGeometryType type) => new OSGeo.OGR.Geometry(type);
    }
}
