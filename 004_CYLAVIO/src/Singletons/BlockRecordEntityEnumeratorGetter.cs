using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockRecordEntityEnumeratorGetter
    {
        internal static BlockTableRecordEnumerator GetEnumerator(BlockTableRecord record) => record.GetEnumerator();
    }
}
