using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0295
    {
        internal static ObjectId AppendEntity(BlockTableRecord record, Entity entity) => record.AppendEntity(entity);
    }
}
