using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0195
    {
        internal static BlockTableRecord Create() => new BlockTableRecord();
        internal static BlockTableRecord CreateBlockRecord() => new BlockTableRecord();
    }
}
