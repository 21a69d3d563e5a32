using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class DbPointFactory
    {
        internal static DBPoint CreateDBPoint(Point3d position) => new DBPoint(position);
        internal static DBPoint CreateDbPoint(Point3d position) => new DBPoint(position);
        internal static DBPoint CreatePoint(Point3d position) => new DBPoint(position);
    }
}
