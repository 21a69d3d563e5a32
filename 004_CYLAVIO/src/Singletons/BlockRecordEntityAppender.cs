using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockRecordEntityAppender
    {
        internal static ObjectId AppendEntity(BlockTableRecord record, Entity entity) => record.AppendEntity(entity);
    }
}
