using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class LineStringAtProvider
    {
        internal static Geometry GetGeometryN(Geometry geometry, int index) => geometry.GetGeometryN(index);
    }
}
