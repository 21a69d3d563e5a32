using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CutFillVolumeGetter
    {
        internal static double GetSecond(CutFillRecord record) => record.cutVolume;
    }
}
