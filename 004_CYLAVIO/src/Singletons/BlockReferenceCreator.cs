using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BlockReferenceCreator
    {
        internal static BlockReference Create(Point3d position, ObjectId blockId) => new BlockReference(position, blockId);
        internal static BlockReference CreateBlockReference(Point3d position, ObjectId blockId) => new BlockReference(position, blockId);
        internal static BlockReference CreateReference(Point3d position, ObjectId blockId) => new BlockReference(position, blockId);
    }
}
