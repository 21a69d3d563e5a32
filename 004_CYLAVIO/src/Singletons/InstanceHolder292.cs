using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder292
    {
        internal static double GetThirdValue(CutFillVolumeRecord record) => record.cutVolume;
    }
}
