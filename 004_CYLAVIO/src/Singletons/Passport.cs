using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Passport
    {
        internal static int GetNeighbor2(TriFace face) => face.Neighbor2;
    }
}
