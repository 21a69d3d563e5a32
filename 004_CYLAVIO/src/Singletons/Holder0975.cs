using Teigha.Runtime;

namespace Singletons
{
    internal static class Holder0975
    {
        internal static void Invoke(ProgressMeter meter, int limit) => meter.SetLimit(limit);
        internal static void SetLimit(ProgressMeter meter, int limit) => meter.SetLimit(limit);
    }
}
