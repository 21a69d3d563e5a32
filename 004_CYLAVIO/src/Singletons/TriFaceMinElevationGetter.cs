using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceMinElevationGetter
    {
        internal static double Get(TriFace face) => face.minZ;
    }
}
