using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotMediaMatchingPolicySetter
    {
        internal static void SetMatchingPolicy(PlotInfoValidator validator, MatchingPolicy policy) => validator.MediaMatchingPolicy = policy;
    }
}
