using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbDictionaryFactory
    {
        internal static DBDictionary CreateDictionary() => new DBDictionary();
    }
}
