using OSGeo.OGR;

namespace Singletons
{
    internal static class OgrDataSourceCreator
    {
        internal static DataSource CreateDataSource(Driver driver, string name, string[] options) => driver.CreateDataSource(name, options);
    }
}
