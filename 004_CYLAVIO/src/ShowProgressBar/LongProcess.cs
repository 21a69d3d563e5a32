using System;
using System.ComponentModel;

namespace CYLAVIO.ProgressBar
{
    /// <summary>
    /// A long job that dlgProgress runs: it starts on Start and tells its stages through the
    /// events; a handler of LongProcessingProgressed sets Cancel to ask the job to stop.
    /// </summary>
    public interface ILongProcessingObject
    {
        event EventHandler<LongProcessStartedEventArgs> LongProcessStarted;
        event EventHandler<LongProcessingProgressEventArgs> LongProcessingProgressed;
        event EventHandler Completed;
        event EventHandler Finished;
        void Start();
    }

    /// <summary>A stage begins: ProgressValue steps, or UNKNOWNSTEP when the count is not known.</summary>
    public class LongProcessStartedEventArgs : EventArgs
    {
        public const int UNKNOWNSTEP = -1;
        public int ProgressValue { get; set; }
        public bool ShowAbort { get; set; }
        public string OperationDetails { get; set; }
    }

    /// <summary>One step of a stage done.</summary>
    public class LongProcessingProgressEventArgs : CancelEventArgs
    {
        public string OperationDetails { get; set; }
    }
}
