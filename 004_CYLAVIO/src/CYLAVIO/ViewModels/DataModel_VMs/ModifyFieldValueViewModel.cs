/*
 * Backs a dialog for editing a field: it wraps an SP_Field, offers five data types to pick from,
 * and exposes a DefaultValueControl that RegenerateDefaultValueControl rebuilds whenever the
 * selected type changes. The OK and Cancel commands take the dialog Window as their parameter, so
 * the view must bind it as the command parameter, and both set DialogResult and close it. OK
 * copies the chosen default value into both the field and DefaultValue, which the caller can read
 * after the dialog closes.
 */
using CYLAVIO.Models.DataModel;
using Singletons;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CYLAVIO.Enums;

namespace CYLAVIO.ViewModels.DataModel_VMs
{
    public partial class ModifyFieldValueViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Edits to FieldName are written into this object at once, so Cancel does not undo a name
        /// change.
        /// </summary>
        private SP_Field _field;
        private ObservableCollection<FieldDataType> _dataTypes;
        private FieldDataType _selectedDataType;
        private object _defaultValueControl;

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public string DefaultValue {  get; private set; }

        public ModifyFieldValueViewModel(SP_Field field)
        {
            _field = field;

            // The field's current type is still selected below even if it is not one of these
            // five.
            var allowedDataTypes = new ObservableCollection<FieldDataType>
            {
                FieldDataType.Text,
                FieldDataType.Integer,
                FieldDataType.Decimal,
                FieldDataType.Document,
                FieldDataType.YesNoQuestion
            };

            DataTypes = allowedDataTypes;
            // Goes through the setter, so the default-value control is built here and again by the
            // explicit call below; _field must already be set because its type is read here.
            SelectedDataType = _field.FieldDataType;

            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);

            RegenerateDefaultValueControl();
        }

        public string FieldName
        {
            get => _field.FieldName;
            set
            {
                _field.FieldName = value;
                OnPropertyChanged(nameof(FieldName));
            }
        }

        public ObservableCollection<FieldDataType> DataTypes
        {
            get => _dataTypes;
            set
            {
                _dataTypes = value;
                OnPropertyChanged(nameof(DataTypes));
            }
        }

        public FieldDataType SelectedDataType
        {
            get => _selectedDataType;
            set
            {
                _selectedDataType = value;
                // Runs on every assignment, including assigning the same type again.
                RegenerateDefaultValueControl();
                OnPropertyChanged(nameof(SelectedDataType));
            }
        }

        public object DefaultValueControl
        {
            get => _defaultValueControl;
            set
            {
                _defaultValueControl = value;
                OnPropertyChanged(nameof(DefaultValueControl));
            }
        }

        private void OnOk(object parameter)
        {
            if (parameter is Window window)
            {
                // If no element named DefaultTextBox exists in the window, DefaultValue becomes
                // null at this point.
                var defaultTextBox = window.FindName("DefaultTextBox") as TextBox;
                DefaultValue = defaultTextBox?.Text; ;

                // Apply changes back to Field
                _field.DefaultValue = this.DefaultValue;
                // A TextBox or ComboBox in DefaultValueControl overrides the value taken from
                // DefaultTextBox; for a ComboBox the selected item is cast to FieldDataType and
                // converted, so picking YesNoQuestion stores YesNoQuestion.ToDefaultValue().
                if (this.DefaultValueControl is TextBox tb)
                {
                    _field.DefaultValue = tb.Text;
                    this.DefaultValue = tb.Text;
                }
                else if (this.DefaultValueControl is ComboBox cb)
                {
                    _field.DefaultValue = ((FieldDataType)cb.SelectedItem).ToDefaultValue();
                    this.DefaultValue = ((FieldDataType)cb.SelectedItem).ToDefaultValue();
                }

                // When the parameter is not a Window nothing above runs, and the field's default
                // value stays unchanged.
                window.DialogResult = true;
                window.Close();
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

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
