using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dCollectionRemover
    {
        internal static void Remove(Point3dCollection points, Point3d point) => points.Remove(point);
    }
}
