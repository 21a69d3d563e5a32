using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BlockRecordOriginSetter
    {
        internal static void SetOrigin(BlockTableRecord record, Point3d origin) => record.Origin = origin;
    }
}
