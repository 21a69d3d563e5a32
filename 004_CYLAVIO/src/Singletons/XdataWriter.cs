using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class XdataWriter
    {
        internal static void Write(ObjectId id, ResultBuffer data) => id.GetObject(OpenMode.ForWrite).XData = data;
    }
}
