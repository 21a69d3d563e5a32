using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class XdataEraser
    {
        // Writing just the application name drops that application's extended data.
        internal static void Remove(ObjectId id, string appName) => id.GetObject(OpenMode.ForWrite).XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, appName));
    }
}
