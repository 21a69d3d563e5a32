using Teigha.Runtime;

namespace Singletons
{
    internal static class ProgressMeterStarter
    {
        internal static void Invoke(ProgressMeter meter, string message) => meter.Start(message);
        internal static void Start(ProgressMeter meter, string message) => meter.Start(message);
    }
}
