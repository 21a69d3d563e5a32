using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class SpLineIntersector
    {
        internal static Point3dCollection IntersectWith(SPLine first, SPLine second, Intersect type) => first.IntersectWith(second, type);
    }
}
