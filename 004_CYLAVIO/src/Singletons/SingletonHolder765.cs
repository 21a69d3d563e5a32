using CYLAVIO.Helpers;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder765
    {
        internal static void Invoke(ContSegment segment, Point3d start) => segment.Start = start;
    }
}
