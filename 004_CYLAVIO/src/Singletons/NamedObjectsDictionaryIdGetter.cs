using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class NamedObjectsDictionaryIdGetter
    {
        internal static ObjectId GetNamedObjectsDictionaryId(Database database) => database.NamedObjectsDictionaryId;
    }
}
