using System.Windows.Forms;

namespace Singletons
{
    /// <summary>A small window with a progress bar and the message of the running step.</summary>
    internal class ProgressForm : Form
    {
        private readonly System.Windows.Forms.ProgressBar bar = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Top };
        private readonly Label label = new Label { Dock = DockStyle.Fill };

        public ProgressForm()
        {
            Controls.Add(label);
            Controls.Add(bar);
        }

        public void UpdateProgress(int percent, string message)
        {
            bar.Value = percent;
            label.Text = message;
        }
    }
}
