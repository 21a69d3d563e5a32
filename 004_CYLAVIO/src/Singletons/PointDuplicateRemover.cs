using CYLAVIO.Extensions;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PointDuplicateRemover
    {
        internal static Point3dCollection RemoveDuplicates(Point3dCollection points, Tolerance tolerance) => points.RemoveDuplicatesNew(tolerance);
    }
}
