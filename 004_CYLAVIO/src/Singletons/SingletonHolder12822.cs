using CYLAVIO.Extensions;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder12822
    {
        internal static Point3dCollection RemoveDuplicates(Point3dCollection points, Tolerance tolerance) => points.RemoveDuplicatesNew(tolerance);
    }
}
