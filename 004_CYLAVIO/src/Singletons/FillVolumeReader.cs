using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class FillVolumeReader
    {
        internal static double GetFourthValue(CutFillVolumeRecord record) => record.fillVolume;
    }
}
