using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class DelaunayConstraintsSetter
    {
        internal static void SetConstraints(ConformingDelaunayTriangulationBuilder builder, GeometryCollection constraints) => builder.Constraints = constraints;
    }
}
