using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder088
    {
        internal static double Get(TriFace face) => face.minZ;
    }
}
