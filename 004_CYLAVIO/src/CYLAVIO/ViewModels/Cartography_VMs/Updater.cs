/*
 * Implements a WPF command that, on each execution, wraps its own empty pre- and post-dialog
 * callbacks in a ShowDialogCommand and forwards the parameter to it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;



namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class Updater : ICommand
    {
        private string _code;

        public Updater(){}
        

        public string code {
            get {return _code; }
            set { _code = value; }
        }

        #region ICommand Members

        /// <summary>
        /// Returns true for any parameter, so bound controls stay enabled.
        /// </summary>
        public bool CanExecute(object parameter) {
            return true;
        }

        public event EventHandler CanExecuteChanged;
  
        #endregion

        public void Execute(object parameter) {

            // A new wrapper is built on every call; the post-dialog callback is passed first, then
            // the pre-dialog one.
            ShowDialogCommand command = new ShowDialogCommand(this.PostOpenDialog,this.PreOpenDialog);

            command.Execute(parameter);
        }

        public void PreOpenDialog() {
            
        }
        public void PostOpenDialog(bool? dialogResult) {
            
        }
    }

}
