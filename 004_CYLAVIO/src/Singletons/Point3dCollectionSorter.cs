using System.Linq;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dCollectionSorter
    {
        // The points in order of X, then Y.
        internal static Point3dCollection SortPoints(Point3dCollection points) => new Point3dCollection(points.Cast<Point3d>().OrderBy(p => p.X).ThenBy(p => p.Y).ToArray());
    }
}
