using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SingletonHolder10221
    {
        internal static string GetName(BlockEntry entry) => entry.name;
    }
}
