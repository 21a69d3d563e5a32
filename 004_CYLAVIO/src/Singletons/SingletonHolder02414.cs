using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder02414
    {
        internal static string GetEntryId(ref DBDictionaryEntry entry) => entry.Key;
    }
}
