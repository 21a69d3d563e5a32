using OSGeo.OGR;

namespace Singletons
{
    internal static class Ingot2
    {
        internal static void DisposeDataSource(DataSource dataSource) => dataSource.Dispose();
    }
}
