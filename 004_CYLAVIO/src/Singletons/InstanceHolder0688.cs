using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder0688
    {
        internal static int GetNeighbor1(TriFace face) => face.Neighbor1;
    }
}
