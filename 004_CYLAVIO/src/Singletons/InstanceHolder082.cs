using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder082
    {
        internal static double GetSecondValue(CutFillVolumeRecord record) => record.fillArea;
    }
}
