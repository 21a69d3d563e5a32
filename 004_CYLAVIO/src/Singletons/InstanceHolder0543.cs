using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0543
    {
        internal static bool IsLayout(BlockTableRecord record) => record.IsLayout;
    }
}
