using System.Collections.Concurrent;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CacheWriter
    {
        internal static void Call(ConcurrentDictionary<Point3d, int> indices, Point3d point, int index) => indices[point] = index;
    }
}
