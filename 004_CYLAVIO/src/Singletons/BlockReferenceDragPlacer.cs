using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockReferenceDragPlacer
    {
        internal static bool Place(BlockReference reference, int mode) => reference.DragToPlace(mode);
    }
}
