/*
 * Backs a rename dialog for an SP_DataTable: the table constructor fills both oldTableName and
 * NewTableName with the current name, and OK writes NewTableName into the table before closing the
 * window passed as the command parameter. The Window constructor sets up only the commands and
 * attaches no table, so OK then just checks the name and closes.
 */
using CYLAVIO.Models.DataModel;
using Singletons;
using System;
using System.Windows;
using System.Windows.Input;

namespace CYLAVIO.ViewModels.DataModel_VMs
{
    public class RenameTableViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private string _newTableName;
        private string _oldTableName;
        private Window _window;

        public RenameTableViewModel(Window window)
        {
            _window = window;
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
        }

        /// <summary>
        /// Stays null when the Window constructor is used; OnOk checks for that before renaming.
        /// </summary>
        private SP_DataTable _selectedTable;

        public string NewTableName
        {
            get => _newTableName;
            set
            {
                _newTableName = value;
                OnPropertyChanged(nameof(NewTableName));
            }
        }

        /// <summary>
        /// Holds the name as it was when the dialog opened; OnOk never changes it, so after a
        /// rename it still differs from the table's new name.
        /// </summary>
        public string oldTableName
        {
            get => _oldTableName;
            set
            {
                _oldTableName = value;
                OnPropertyChanged(nameof(oldTableName));
            }
        }

        public RenameTableViewModel(SP_DataTable selectedTable)
        {
            _selectedTable = selectedTable;
            oldTableName = selectedTable.TableName;
            NewTableName = selectedTable.TableName;

            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        private void OnOk(object parameter)
        {
            // The rename is applied to the table even when the parameter is not a Window, in which
            // case the dialog simply stays open; an empty name leaves the table untouched and
            // shows an error instead.
            if (String.IsNullOrEmpty(NewTableName) == false)
            {
                if (_selectedTable != null)
                {
                    _selectedTable.TableName = NewTableName;
                }

                if (parameter is Window window)
                {
                    window.DialogResult = true;
                    window.Close();
                }
            }
            else
            {
                MessageBoxResult result = MessageBox.Show("Please enter a table name", "Invalid table name", MessageBoxButton.OK, MessageBoxImage.Error);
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
