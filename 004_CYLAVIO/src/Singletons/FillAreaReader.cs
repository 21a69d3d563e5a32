using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class FillAreaReader
    {
        internal static double GetSecondValue(CutFillVolumeRecord record) => record.fillArea;
    }
}
