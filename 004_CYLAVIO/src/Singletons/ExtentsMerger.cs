using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ExtentsMerger
    {
        internal static void Invoke(ref Extents3d extents, Extents3d other) => extents.AddExtents(other);
    }
}
