using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceFirstNeighborReader
    {
        internal static int GetNeighbor1(TriFace face) => face.Neighbor1;
    }
}
