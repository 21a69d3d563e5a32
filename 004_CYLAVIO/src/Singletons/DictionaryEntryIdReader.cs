using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DictionaryEntryIdReader
    {
        internal static ObjectId GetValue(ref DBDictionaryEntry entry) => entry.Value;
    }
}
