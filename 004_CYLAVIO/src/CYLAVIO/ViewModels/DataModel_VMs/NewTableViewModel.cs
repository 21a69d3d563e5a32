/*
 * Backs a dialog that asks for a new table's name: TableName is bound to the input, and the OK
 * command keeps the window open until a name is entered, while Cancel closes it with a false
 * DialogResult. The caller reads TableName after the dialog returns true.
 */
using Singletons;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CYLAVIO.ViewModels.DataModel_VMs
{
    public class NewTableViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private string _tableName;

        public NewTableViewModel()
        {
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
        }

        public string TableName
        {
            get => _tableName;
            set
            {
                _tableName = value;
                OnPropertyChanged(nameof(TableName));
            }
        }

        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Expects the dialog Window as the command parameter; any other parameter does nothing.
        /// </summary>
        private void OnOk(object parameter)
        {
            if (parameter is Window window)
            {
                // Only null or empty names are rejected, so a name made of spaces passes and
                // closes the dialog. On rejection the window stays open so the user can correct
                // the name.
                if (String.IsNullOrEmpty(TableName))
                {
                    MessageBoxResult result = MessageBox.Show("Please enter a table name", "Invalid table name", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    window.DialogResult = true;
                    window.Close();
                }
            }
        }

        private void OnCancel(object parameter)
        {
            if (parameter is Window window)
            {
                window.DialogResult = false;
                window.Close();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
