namespace Singletons
{
    internal static class WinFormsMessageBoxPresenter
    {
        internal static System.Windows.Forms.DialogResult ShowMessage(string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon) => System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon);
        internal static System.Windows.Forms.DialogResult ShowMessageBox(string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon) => System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon);
    }
}
