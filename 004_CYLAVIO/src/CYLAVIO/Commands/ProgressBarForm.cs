using System;
using System.ComponentModel;
using System.Windows.Forms;
using Singletons;

namespace CYLAVIO.Commands
{
    public class ProgressBarForm : Form
    {
        public System.Windows.Forms.ProgressBar progressBar;
        private BackgroundWorker worker;
        private Button btnCancel;

        /// <summary>
        /// Accepts only the BackgroundWorker that the form reports on.
        /// </summary>
        /// <param name="worker">The BackgroundWorker to monitor for cancellation.</param>
        public ProgressBarForm(BackgroundWorker worker)
        {
            this.worker = worker;
            InitializeComponent();
        }

        /// <summary>
        /// Docking is resolved starting from the last control added, so swapping the two
        /// Controls.Add calls changes the layout.
        /// </summary>
        private void InitializeComponent()
        {
            progressBar = new System.Windows.Forms.ProgressBar
            {
                Dock = (DockStyle)ResourceConstants.ReadInt32(216968),
                Minimum = ResourceConstants.ReadInt32(216972),
                Maximum = ResourceConstants.ReadInt32(216976)
            };

            btnCancel = new Button
            {
                Text = StringTable.ReadInternedString(1529),
                Dock = (DockStyle)ResourceConstants.ReadInt32(216980)
            };
            btnCancel.Click += BtnCancel_Click;

            Text = StringTable.ReadInternedString(1857);
            Width = ResourceConstants.ReadInt32(216984);
            Height = ResourceConstants.ReadInt32(216988);
            Controls.Add(progressBar);
            Controls.Add(btnCancel);
        }

        /// <summary>
        /// Gets the progress bar control.
        /// </summary>
        public System.Windows.Forms.ProgressBar ProgressBar => progressBar;

        /// <summary>
        /// Handles the cancel button click event to notify the worker.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event arguments.</param>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending, so the task stops only when it checks
            // that flag itself. It throws InvalidOperationException unless the worker's
            // WorkerSupportsCancellation is true.
            worker.CancelAsync();
        }
    }
}
