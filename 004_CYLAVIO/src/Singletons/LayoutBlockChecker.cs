using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutBlockChecker
    {
        internal static bool IsLayout(BlockTableRecord record) => record.IsLayout;
    }
}
