using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BlockPositionSetter
    {
        internal static void SetPosition(BlockReference block, Point3d position) => block.Position = position;
    }
}
