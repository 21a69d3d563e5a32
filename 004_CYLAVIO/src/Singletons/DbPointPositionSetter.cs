using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class DbPointPositionSetter
    {
        internal static void SetPosition(DBPoint point, Point3d position) => point.Position = position;
    }
}
