using CYLAVIO.Extensions;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class PolylineCutter
    {
        /// <summary>A new collection holding the same points.</summary>
        private static Point3dCollection ToPoint3dCollection(Point3dCollection points)
        {
            var result = new Point3dCollection();
            foreach (Point3d p in points) result.Add(p);
            return result;
        }

        /// <summary>The points less those equal (within the global tolerance) to one already kept.</summary>
        private static Point3dCollection RemoveDuplicatePoints(Point3dCollection points) => points.RemoveDuplicatesNew(Tolerance.Global);
    }
}
