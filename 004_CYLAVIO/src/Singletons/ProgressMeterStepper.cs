using Teigha.Runtime;

namespace Singletons
{
    internal static class ProgressMeterStepper
    {
        internal static void Advance(ProgressMeter meter) => meter.MeterProgress();
        internal static void Invoke(ProgressMeter meter) => meter.MeterProgress();
        internal static void MeterProgress(ProgressMeter meter) => meter.MeterProgress();
        internal static void Step(ProgressMeter meter) => meter.MeterProgress();
    }
}
