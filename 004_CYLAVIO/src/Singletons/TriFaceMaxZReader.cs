using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceMaxZReader
    {
        internal static double Get(TriFace face) => face.maxZ;
    }
}
