using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dCollectionAppender
    {
        internal static void Add(Point3dCollection points, Point3d point) => points.Add(point);
    }
}
