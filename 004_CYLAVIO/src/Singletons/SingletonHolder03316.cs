using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder03316
    {
        internal static ResultBuffer ReadXData(DBObject obj, string appName) => obj.GetXDataForApplication(appName);
    }
}
