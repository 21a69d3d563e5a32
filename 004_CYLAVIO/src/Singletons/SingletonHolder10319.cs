using CYLAVIO.Helpers;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder10319
    {
        internal static Point3d Invoke(ContSegment segment) => segment.End;
    }
}
