using OSGeo.OGR;

namespace Singletons
{
    internal static class OgrDataSourceDisposer
    {
        internal static void DisposeDataSource(DataSource dataSource) => dataSource.Dispose();
    }
}
