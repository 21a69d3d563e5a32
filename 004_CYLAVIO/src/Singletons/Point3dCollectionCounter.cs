using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dCollectionCounter
    {
        internal static int Count(Point3dCollection points) => points.Count;
        internal static int GetCount(Point3dCollection points) => points.Count;
    }
}
