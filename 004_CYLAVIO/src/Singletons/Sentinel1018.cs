using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class Sentinel1018
    {
        internal static void SetSites(ConformingDelaunayTriangulationBuilder builder, Geometry sites) => builder.SetSites(sites);
    }
}
