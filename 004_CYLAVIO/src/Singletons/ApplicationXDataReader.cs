using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ApplicationXDataReader
    {
        internal static ResultBuffer ReadXData(DBObject obj, string appName) => obj.GetXDataForApplication(appName);
    }
}
