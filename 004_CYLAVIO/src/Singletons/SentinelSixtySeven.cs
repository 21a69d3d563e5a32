using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SentinelSixtySeven
    {
        internal static bool IsAnonymous(BlockTableRecord record) => record.IsAnonymous;
    }
}
