using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder332
    {
        internal static BlockTableRecordEnumerator GetEnumerator(BlockTableRecord record) => record.GetEnumerator();
    }
}
