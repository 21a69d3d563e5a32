using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceThirdNeighborGetter
    {
        internal static int GetNeighbor3(TriFace face) => face.Neighbor3;
    }
}
