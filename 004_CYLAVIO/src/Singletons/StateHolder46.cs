using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class StateHolder46
    {
        internal static int GetNumGeometries(Geometry geometry) => geometry.NumGeometries;
    }
}
