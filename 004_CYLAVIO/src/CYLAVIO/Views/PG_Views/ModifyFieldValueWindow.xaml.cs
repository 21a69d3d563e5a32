/*
 * Asks the user for a field value as either a number or text and hands it back through NewValue.
 * The constructor fills in the localized labels, then binds a view model built from the field name
 * and existing values. OK reads the chosen mode and value from that view model before closing with
 * DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CYLAVIO.Views.PG_Views
{
    public partial class ModifyFieldValueWindow : Window
    {
        /// <summary>
        /// Stays null when numeric mode has no parsed value or neither radio is selected, yet OK
        /// still closes with true.
        /// </summary>
        public string NewValue { get; private set; }
        public CYLAVIO.ViewModels.PG_VMs.ModifyFieldValueViewModel vm;
        string _fieldName;
        IEnumerable<string> _existingValues;

        public ModifyFieldValueWindow(string fieldName, IEnumerable<string> existingValues)
        {
            InitializeComponent();
            // ApplyTexts must run after InitializeComponent, because it writes to named controls
            // that the call creates.
            ApplyTexts();
            vm = new ViewModels.PG_VMs.ModifyFieldValueViewModel(fieldName, existingValues);
            this.DataContext = vm;
            _fieldName = fieldName;
            _existingValues = existingValues;

            Loaded += ModifyFieldValueWindow_Loaded;
        }

        private void ApplyTexts()
        {
            NumericRadio.Content = LanguageManager.GetString("ModifyFieldValue_Numeric");
            TextRadio.Content = LanguageManager.GetString("ModifyFieldValue_Text");
            PromptTextBlock.Text = LanguageManager.GetString("ModifyFieldValue_Prompt");
            OkButton.Content = LanguageManager.GetString("Common_OK");
            CancelButton.Content = LanguageManager.GetString("Common_Cancel");
            Title = LanguageManager.GetString("ModifyFieldValue_Title");
        }

        private void ModifyFieldValueWindow_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void ValueTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {

            if (vm.IsNumericRadio == true)
            {
                double? parsed = vm.DoubleChecked;

                if (parsed != null)
                {
                    // The invariant culture formats 1.5 as "1.5" rather than "1,5", whatever the
                    // user's locale.
                    NewValue = parsed.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            else if (vm.IsStringRadio == true)
            {
                // Surrounding whitespace is trimmed, and a null StringValue gives a null NewValue.
                NewValue = vm.StringValue?.Trim();
            }

            // Setting DialogResult closes a window opened with ShowDialog and becomes that call's
            // return value.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
