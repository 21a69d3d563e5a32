using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class InstanceHolder602
    {
        internal static void SetTolerance(ConformingDelaunayTriangulationBuilder builder, double tolerance) => builder.Tolerance = tolerance;
    }
}
