using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AnonymousBlockChecker
    {
        internal static bool IsAnonymous(BlockTableRecord record) => record.IsAnonymous;
    }
}
