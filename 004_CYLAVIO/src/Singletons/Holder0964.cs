using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder0964
    {
        internal static double GetFourthValue(CutFillVolumeRecord record) => record.fillVolume;
    }
}
