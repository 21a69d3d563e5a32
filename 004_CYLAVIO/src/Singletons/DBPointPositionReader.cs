using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class DBPointPositionReader
    {
        internal static Point3d GetPosition(DBPoint point) => point.Position;
    }
}
