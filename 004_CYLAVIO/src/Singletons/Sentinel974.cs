using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel974
    {
        internal static double GetFirstValue(CutFillVolumeRecord record) => record.cutVolume;
    }
}
