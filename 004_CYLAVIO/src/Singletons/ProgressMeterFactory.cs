using Teigha.Runtime;

namespace Singletons
{
    internal static class ProgressMeterFactory
    {
        internal static ProgressMeter Call() => new ProgressMeter();
        internal static ProgressMeter CreateProgressMeter() => new ProgressMeter();
    }
}
