using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder1412
    {
        internal static ObjectId GetLayoutDictionaryId(Database database) => database.LayoutDictionaryId;
    }
}
