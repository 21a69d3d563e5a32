using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DictionaryEntryKeyGetter
    {
        internal static string GetEntryId(ref DBDictionaryEntry entry) => entry.Key;
    }
}
