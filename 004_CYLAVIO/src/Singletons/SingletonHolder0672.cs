using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder0672
    {
        internal static void SetPosition(DBPoint point, Point3d position) => point.Position = position;
    }
}
