using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class SharedHolder077
    {
        internal static ConstraintVertex CreateConstraintVertex(Coordinate coordinate) => new ConstraintVertex(coordinate);
    }
}
