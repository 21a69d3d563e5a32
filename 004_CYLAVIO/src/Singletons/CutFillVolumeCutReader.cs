using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CutFillVolumeCutReader
    {
        internal static double GetFirstValue(CutFillVolumeRecord record) => record.cutVolume;
    }
}
