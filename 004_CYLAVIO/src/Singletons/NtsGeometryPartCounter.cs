using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsGeometryPartCounter
    {
        internal static int GetNumGeometries(Geometry geometry) => geometry.NumGeometries;
    }
}
