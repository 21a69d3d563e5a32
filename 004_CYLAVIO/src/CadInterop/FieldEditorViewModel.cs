/*
 * Two WPF dialog view models. FieldEditorViewModel defines a new field: choosing a data type
 * rebuilds the control used for the default value. Its OK command reads the name from the window
 * passed as the command parameter, checks the name against the supplied field list, captures the
 * default text and closes the dialog with a true result. TableSelectionViewModel holds its own
 * collection of tables plus the selected table, an attach flag and a selection set. Both raise
 * PropertyChanged through a protected helper so bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Enums;
using CYLAVIO.Models.DataModel;
using Singletons;

namespace CadInterop
{
    internal class FieldEditorViewModel : INotifyPropertyChanged
        {
            public string? FieldName { get; set; }
            public ObservableCollection<FieldDataType> DataTypes { get; set; }

            private FieldDataType selectedDataType;
            /// <summary>
            /// Every set builds a brand-new control, even when the same type is chosen again, so
            /// any text typed into the previous control is discarded.
            /// </summary>
            public FieldDataType SelectedDataType
            {
                get => selectedDataType;
                set
                {
                    selectedDataType = value;
                    UpdateDefaultControl();
                    RaisePropertyChanged(nameof(SelectedDataType));
                }
            }

            private object defaultValueControl;
            public object DefaultValueControl
            {
                get => defaultValueControl;
                set
                {
                    defaultValueControl = value;
                    RaisePropertyChanged(nameof(DefaultValueControl));
                }
            }

            public ICommand OkCommand { get; set; }
            public ICommand CancelCommand { get; set; }

            private ObservableCollection<SP_Field> _fieldList;


            public FieldEditorViewModel(ObservableCollection<SP_Field> fl)
            {
                // These five entries are the only types the dialog offers, and each has a matching
                // case in UpdateDefaultControl.
                DataTypes = new ObservableCollection<FieldDataType>
                {
                    FieldDataType.Text,
                    FieldDataType.Integer,
                    FieldDataType.Decimal,
                    FieldDataType.Boolean,
                    FieldDataType.DateTime
                };
                // Assigning through the property rather than the field makes sure a Text default
                // control exists before the dialog is shown. The notification it raises here
                // reaches no one, because nothing can have subscribed yet.
                SelectedDataType = FieldDataType.Text;
                _fieldList = fl;
                OkCommand = new RelayCommand(OnOkExecute);
                CancelCommand = new RelayCommand(OnCancelExecute);

            }

            private void UpdateDefaultControl()
            {
                // Integer and Decimal get the same plain TextBox as Text, and nothing here checks
                // that the entry is numeric. If the user leaves the placeholder "DefaultValue"
                // unchanged, that text becomes the default value.
                switch (SelectedDataType)
                {
                    case FieldDataType.Text:
                        TextBox textBox = new();
                        textBox.Text = "DefaultValue";
                        textBox.Width = 200;
                        DefaultValueControl = textBox;
                        break;

                    case FieldDataType.Integer:
                        TextBox intTextBox = new();
                        intTextBox.Text = "DefaultValue";
                        intTextBox.Width = 200;
                        DefaultValueControl = intTextBox;
                        break;

                    case FieldDataType.Decimal:
                        TextBox decimalTextBox = new();
                        decimalTextBox.Text = "DefaultValue";
                        decimalTextBox.Width = 200;
                        DefaultValueControl = decimalTextBox;
                        break;

                    // The Boolean default is kept as the string "Yes" or "No", with "No"
                    // preselected.
                    case FieldDataType.Boolean:
                        ComboBox cc = new();
                        cc.Width = 200;
                        cc.Items.Add("Yes");
                        cc.Items.Add("No");
                        cc.SelectedItem = "No";
                        DefaultValueControl = cc;
                        break;

                    case FieldDataType.DateTime:
                        TextBox dateTextBox = new();
                        // Today's date is written in the current culture's short format, and the
                        // user may edit it freely.
                        dateTextBox.Text = DateTime.Now.Date.ToShortDateString();
                        dateTextBox.Width = 200;
                        DefaultValueControl = dateTextBox;
                        break;
                }
            }

            /// <summary>
            /// Only a Window parameter does anything, because the name is read from it by element
            /// name and the window is closed through it.
            /// </summary>
            private void OnOkExecute(object prm)
            {
                if (prm is Window window)
                {
                    TextBox? tb = window.FindName("txtFieldName") as TextBox;
                    FieldName = tb?.Text;

                    string df = "";
                    // If the txtFieldName element is not found, the name becomes an empty string
                    // rather than null. An empty name still passes when no existing field has an
                    // empty name.
                    FieldName = FieldName ?? string.Empty;
                    if (IsFieldNameUnique(FieldName))
                    {
                        // If the control is neither a TextBox nor a ComboBox, the default stays as
                        // the empty string.
                        if (DefaultValueControl is TextBox txt)
                            df = txt.Text;
                        else if (DefaultValueControl is ComboBox cmb)
                            df = (string)cmb.SelectedItem;
                        DefaultValue = df;
                        window.DialogResult = true;
                        window.Close();
                    }
                    else
                    {
                        // On a duplicate the dialog stays open and DefaultValue is left unchanged,
                        // so the user can correct the name.
                        _ = MessageBox.Show("Field name already exists.", "AddFields", MessageBoxButton.OK);
                    }
                }
            }

            private bool IsFieldNameUnique(string name)
            {
                // Uses ordinal, case-sensitive comparison, so "Name" and "name" count as different
                // fields. An empty list makes every name unique.
                return _fieldList.All(f => !string.Equals(f.FieldName, name));
            }

            private void OnCancelExecute(object prm)
            {
                // Setting DialogResult to false is what tells the caller that ShowDialog was
                // cancelled.
                if (prm is Window window)
                {
                    window.DialogResult = false;
                    window.Close();
                }
            }

            public event PropertyChangedEventHandler? PropertyChanged;

            protected void RaisePropertyChanged(string propName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
            }

            /// <summary>
            /// Set only by a successful OK. After a cancel it stays at its initial value, which is
            /// null.
            /// </summary>
            public string DefaultValue { get; private set; }
        }

        internal class TableSelectionViewModel : INotifyPropertyChanged
        {
            private bool _attach = false;
            private ObservableCollection<SP_DataTable> _tableList { get; set; }
            private SP_DataTable _selTable { get; set; }
            private SelectionSet _selectionSet { get; set; }
            private bool _itemselected { get; set; }

            public TableSelectionViewModel(List<SP_DataTable> tab, bool autoAttach)
            {
                _tableList = new ObservableCollection<SP_DataTable>();
                // The items are copied into a new collection, so later changes to the caller's
                // list do not appear here, and changes here do not reach the caller's list.
                foreach (SP_DataTable t in tab)
                {
                    _tableList.Add(t);
                }

                // The flag is set through the property, but the notification fires before any
                // binding exists.
                this.Attach = autoAttach;
            }

            public bool Attach
            {
                get => _attach;
                set
                {
                    _attach = value;
                    RaisePropertyChanged(nameof(Attach));
                }
            }
            public ObservableCollection<SP_DataTable> TableList
            {
                get => _tableList;
                set
                {
                    _tableList = value;
                    RaisePropertyChanged(nameof(TableList));
                }
            }
            public SP_DataTable selTable
            {
                get => _selTable;
                set
                {
                    _selTable = value;
                    RaisePropertyChanged(nameof(selTable));
                }
            }
            public SelectionSet CurrentSelection
            {
                get => _selectionSet;
                set
                {
                    _selectionSet = value;
                    RaisePropertyChanged(nameof(CurrentSelection));
                }
            }

            /// <summary>
            /// This flag is separate from selTable. Nothing here updates it when a table is
            /// selected, so whatever sets selTable must also set this flag.
            /// </summary>
            public bool IsTableSelected
            {
                get => _itemselected;
                set
                {
                    _itemselected = value;
                    RaisePropertyChanged(nameof(IsTableSelected));
                }
            }
            public Action CloseAction { get; set; }
            public event PropertyChangedEventHandler? PropertyChanged;

            protected void RaisePropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
}
