using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0697
    {
        internal static ObjectId GetNamedObjectsDictionaryId(Database database) => database.NamedObjectsDictionaryId;
    }
}
