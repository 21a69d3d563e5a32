using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class DelaunayToleranceSetter
    {
        internal static void SetTolerance(ConformingDelaunayTriangulationBuilder builder, double tolerance) => builder.Tolerance = tolerance;
    }
}
