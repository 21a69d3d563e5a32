// Stand-in for the CAD host's API (Teigha.Runtime): the host's progress bar. The stand-in host has
// no status bar, so the meter only counts its steps.
namespace Teigha.Runtime
{
    public class ProgressMeter : DisposableWrapper
    {
        private int limit, position;

        public void Start(string displayString) => position = 0;
        public void SetLimit(int max) => limit = max;
        public void MeterProgress() { if (position < limit) position++; }
        public void Stop() => position = limit;
    }

    /// <summary>Group codes of the host's native data.</summary>
    public enum NativeDxfCode
    {
        /// <summary>A string of extended data.</summary>
        SimpleString = 1000
    }
}
