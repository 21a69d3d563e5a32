using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockTableRecordFactory
    {
        internal static BlockTableRecord Create() => new BlockTableRecord();
        internal static BlockTableRecord CreateBlockRecord() => new BlockTableRecord();
    }
}
