using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class VolumeRecordCutVolumeGetter
    {
        internal static double GetThirdValue(CutFillVolumeRecord record) => record.cutVolume;
    }
}
