using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceNeighbor2Reader
    {
        internal static int GetNeighbor2(TriFace face) => face.Neighbor2;
    }
}
