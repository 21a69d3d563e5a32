using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class MapleVault
    {
        internal static Point3d GetPosition(DBPoint point) => point.Position;
    }
}
