using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class GeometryCountProvider
    {
        internal static int GetCount(Geometry geometry) => geometry.NumGeometries;
    }
}
