using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class ConstraintVertexFactory
    {
        internal static ConstraintVertex CreateConstraintVertex(Coordinate coordinate) => new ConstraintVertex(coordinate);
    }
}
