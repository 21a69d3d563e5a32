using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StaticHolder1393
    {
        internal static double GetSecond(CutFillRecord record) => record.cutVolume;
    }
}
