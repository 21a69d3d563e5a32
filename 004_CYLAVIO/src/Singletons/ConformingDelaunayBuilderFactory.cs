namespace Singletons
{
    internal static class ConformingDelaunayBuilderFactory
    {
        internal static NetTopologySuite.Triangulate.ConformingDelaunayTriangulationBuilder CreateBuilder() => new NetTopologySuite.Triangulate.ConformingDelaunayTriangulationBuilder();
    }
}
