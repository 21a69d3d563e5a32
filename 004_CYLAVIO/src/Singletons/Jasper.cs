using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Jasper
    {
        internal static ObjectId GetLinetypeTableId(Database database) => database.LinetypeTableId;
    }
}
