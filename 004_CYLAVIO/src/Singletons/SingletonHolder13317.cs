using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder13317
    {
        internal static ObjectId GetValueId(DBDictionary dictionary, string key) => dictionary.GetAt(key);
    }
}
