using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder120
    {
        internal static Point3d GetPosition(BlockReference block) => block.Position;
    }
}
