using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LinetypeTableIdGetter
    {
        internal static ObjectId GetLinetypeTableId(Database database) => database.LinetypeTableId;
    }
}
