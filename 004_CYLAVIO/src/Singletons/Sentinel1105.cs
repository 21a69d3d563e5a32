using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel1105
    {
        internal static double GetThird(CutFillRecord record) => record.fillVolume;
    }
}
