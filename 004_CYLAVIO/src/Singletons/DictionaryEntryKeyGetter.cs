using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DictionaryEntryKeyGetter
    {
        internal static string GetEntryKey(ref DBDictionaryEntry entry) => entry.Key;
    }
}
