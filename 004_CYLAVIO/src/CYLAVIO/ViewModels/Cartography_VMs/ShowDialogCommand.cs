using System;
using System.Windows;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    /// <summary>
    /// Shows the dialog window given as the parameter: the pre-open handler runs first, then the
    /// dialog, then the post-open handler with the dialog's result (as Updater calls it).
    /// </summary>
    public class ShowDialogCommand
    {
        private readonly Action<bool?> postOpen;
        private readonly Action preOpen;

        public ShowDialogCommand(Action<bool?> postOpen, Action preOpen)
        {
            this.postOpen = postOpen;
            this.preOpen = preOpen;
        }

        public void Execute(object parameter)
        {
            preOpen?.Invoke();
            bool? result = ((Window)parameter).ShowDialog();
            postOpen?.Invoke(result);
        }
    }
}
