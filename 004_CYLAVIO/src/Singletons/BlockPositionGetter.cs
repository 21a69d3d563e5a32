using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BlockPositionGetter
    {
        internal static Point3d GetPosition(BlockReference block) => block.Position;
    }
}
