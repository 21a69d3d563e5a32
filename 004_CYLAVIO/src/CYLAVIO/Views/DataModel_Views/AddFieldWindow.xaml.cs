/*
 * Code-behind for a field dialog whose OK and Cancel buttons set DialogResult and close the
 * window, so the caller reads the choice from ShowDialog.
 */
using System.Windows;
using CYLAVIO.Enums;
using System.Windows.Controls;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.DataModel_Views
{
    public partial class AddField_View : Window
    {
        public string FieldName { get; private set; }
        public FieldDataType FieldType { get; private set; }
        public object DefaultValue { get; private set; }

        public AddField_View()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Assigning DialogResult is valid only for a window opened with ShowDialog; true
            // becomes that call's return value.
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

    }
}
