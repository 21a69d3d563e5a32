using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SlotHolder089
    {
        internal static int GetNeighbor3(TriFace face) => face.Neighbor3;
    }
}
