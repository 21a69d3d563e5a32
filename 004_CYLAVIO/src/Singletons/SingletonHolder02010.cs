namespace Singletons
{
    internal static class SingletonHolder02010
    {
        internal static NetTopologySuite.Triangulate.ConformingDelaunayTriangulationBuilder CreateBuilder() => new NetTopologySuite.Triangulate.ConformingDelaunayTriangulationBuilder();
    }
}
