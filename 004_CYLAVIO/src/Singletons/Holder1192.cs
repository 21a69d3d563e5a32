using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder1192
    {
        internal static double Get(TriFace face) => face.maxZ;
    }
}
