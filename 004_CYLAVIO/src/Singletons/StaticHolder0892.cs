using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder0892
    {
        internal static bool Contains(DBDictionary dictionary, string key) => dictionary.Contains(key);
    }
}
