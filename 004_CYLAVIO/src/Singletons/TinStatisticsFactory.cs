using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinStatisticsFactory
    {
        internal static TinStatistics Create(string surfaceName) => new TinStatistics(surfaceName);
    }
}
