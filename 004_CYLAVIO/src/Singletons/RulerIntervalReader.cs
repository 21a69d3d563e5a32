using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class RulerIntervalReader
    {
        internal static double GetInterval(RulerOptions options) => options.Interval;
    }
}
