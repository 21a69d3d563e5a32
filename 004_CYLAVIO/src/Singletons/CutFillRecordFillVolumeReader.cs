using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CutFillRecordFillVolumeReader
    {
        internal static double GetThird(CutFillRecord record) => record.fillVolume;
    }
}
