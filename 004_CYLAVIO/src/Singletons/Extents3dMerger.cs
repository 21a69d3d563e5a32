using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Extents3dMerger
    {
        internal static void AddExtents(ref Extents3d extents, Extents3d other) => extents.AddExtents(other);
        internal static void Extend(ref Extents3d extents, Extents3d other) => extents.AddExtents(other);
    }
}
