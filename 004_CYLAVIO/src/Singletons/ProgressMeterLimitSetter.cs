using Teigha.Runtime;

namespace Singletons
{
    internal static class ProgressMeterLimitSetter
    {
        internal static void Invoke(ProgressMeter meter, int limit) => meter.SetLimit(limit);
        internal static void SetLimit(ProgressMeter meter, int limit) => meter.SetLimit(limit);
    }
}
