using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class DelaunaySiteSetter
    {
        internal static void SetSites(ConformingDelaunayTriangulationBuilder builder, Geometry sites) => builder.SetSites(sites);
    }
}
