using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutDictionaryIdGetter
    {
        internal static ObjectId GetLayoutDictionaryId(Database database) => database.LayoutDictionaryId;
    }
}
