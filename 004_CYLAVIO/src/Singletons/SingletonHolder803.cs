using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder803
    {
        internal static ObjectId GetTextStyleTableId(Database database) => database.TextStyleTableId;
    }
}
