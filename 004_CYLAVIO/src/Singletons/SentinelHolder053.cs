using OSGeo.OGR;

namespace Singletons
{
    internal static class SentinelHolder053
    {
        internal static DataSource CreateDataSource(Driver driver, string name, string[] options) => driver.CreateDataSource(name, options);
    }
}
