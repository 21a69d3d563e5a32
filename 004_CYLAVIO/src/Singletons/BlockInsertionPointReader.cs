using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BlockInsertionPointReader
    {
        internal static Point3d GetInsertionPoint(ObjectId blockId) => blockId.getInsertionPoint();
    }
}
