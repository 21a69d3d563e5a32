using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class XdataReader
    {
        internal static void EnsureRegApp(string appName) => CYLAVIO.Utils.AssureRegApp(appName);
        internal static ResultBuffer GetDataFromMemoryOrdb(ObjectId id, string appName) => id.GetObject(OpenMode.ForRead).GetXDataForApplication(appName);
        internal static ResultBuffer Read(ObjectId id, string appName) => id.GetObject(OpenMode.ForRead).GetXDataForApplication(appName);
        internal static ResultBuffer ReadXdata(ObjectId id, string appName) => id.GetObject(OpenMode.ForRead).GetXDataForApplication(appName);
    }
}
