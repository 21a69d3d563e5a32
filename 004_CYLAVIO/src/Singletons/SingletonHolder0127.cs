using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0127
    {
        internal static bool Place(BlockReference reference, int mode) => reference.DragToPlace(mode);
    }
}
