using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Extents3dInitializer
    {
        internal static void Initialize(ref Extents3d extents, Point3d min, Point3d max) => extents = new Extents3d(min, max);
    }
}
