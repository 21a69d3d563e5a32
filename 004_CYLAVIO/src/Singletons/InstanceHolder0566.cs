using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0566
    {
        internal static ObjectId GetValue(ref DBDictionaryEntry entry) => entry.Value;
    }
}
