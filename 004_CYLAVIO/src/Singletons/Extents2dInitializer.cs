using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Extents2dInitializer
    {
        internal static void Initialize(ref Extents2d extents, double minX, double minY, double maxX, double maxY) => extents = new Extents2d(minX, minY, maxX, maxY);
    }
}
