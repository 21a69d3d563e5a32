using Teigha.Runtime;

namespace Singletons
{
    internal static class ProgressMeterStopper
    {
        internal static void Finish(ProgressMeter meter) => meter.Stop();
        internal static void Invoke(ProgressMeter meter) => meter.Stop();
        internal static void Stop(ProgressMeter meter) => meter.Stop();
    }
}
