/*
 * Runs an IProgressTask on a BackgroundWorker as soon as the view model is built, and turns the
 * worker's callbacks into bindable state. The task's Execute runs off the UI thread and gets the
 * worker itself, so it reports progress and watches for cancellation through it. Each progress
 * report updates ProgressValue, and completion sets StatusText to one of three messages.
 */
namespace CYLAVIO.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Windows.Input;
    using CYLAVIO.ProgressBar;
    using Singletons;

    public partial class ProgressWindowViewModel : ViewModelBase
    {
        private BackgroundWorker _worker;
        private string _statusText;
        private int _progressValue;
        private readonly IProgressTask _task;
        public ProgressWindowViewModel(IProgressTask task)
        {
            _task = task;
            // The command is built before the worker starts, but _cancel reads _worker only when
            // invoked, and StartWorker has assigned it by then.
            CancelCommand = new RelayCommand1(new Action(_cancel), null);
            StartWorker();
        }
        
        public string StatusText
        {
            get => _statusText;
            set => this.SetProperty<string>(ref _statusText, value, StringTable.ReadInternedString(87506));
        }
        
        public int ProgressValue
        {
            get => _progressValue;
            set => this.SetProperty<int>(ref _progressValue, value, StringTable.ReadInternedString(87527));
        }
        
        public ICommand CancelCommand { get; }
        
        public event EventHandler RequestClose;
        
        private void _cancel()
        {
            // This only sets CancellationPending, so the task must check that flag and set
            // e.Cancel for the run to count as cancelled.
            _worker.CancelAsync();
        }

        private void StartWorker()
        {
            BackgroundWorker worker = new global::System.ComponentModel.BackgroundWorker();
            // BackgroundWorker throws InvalidOperationException from ReportProgress or CancelAsync
            // when the matching flag is false.
            worker.WorkerReportsProgress = ResourceConstants.ReadInt32(46468) != 0;
            worker.WorkerSupportsCancellation = ResourceConstants.ReadInt32(46472) != 0;
            _worker = worker;
            _worker.DoWork += new global::System.ComponentModel.DoWorkEventHandler(OnDoWork);
            _worker.ProgressChanged += new global::System.ComponentModel.ProgressChangedEventHandler(OnProgressChanged);
            _worker.RunWorkerCompleted += new global::System.ComponentModel.RunWorkerCompletedEventHandler(OnRunWorkerCompleted);
            // ProgressChanged and RunWorkerCompleted are raised through the synchronization
            // context current at this call, so building on the UI thread keeps the setters there.
            _worker.RunWorkerAsync();
        }
        
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            _task.Execute(_worker, e);
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressValue = e.ProgressPercentage;
        }
        
        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancellation is checked before Error, so only a run with neither shows the success
            // text.
            if (e.Cancelled)
            {
                StatusText = StringTable.ReadInternedString(87554);
            }
            else
            {
                if (e.Error != null)
                {
                    StatusText = string.Concat(StringTable.ReadInternedString(2888), e.Error.Message);
                }
                else
                {
                    StatusText = StringTable.ReadInternedString(87603);
                }
            }
        }
    }
}
