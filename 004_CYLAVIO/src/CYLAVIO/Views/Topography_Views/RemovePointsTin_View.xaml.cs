/*
 * Hosts a dialog over a TinDataset. The constructor builds a view model from the dataset, makes it
 * the data context, and sets every caption from StringTable entries. OK hands the view model to
 * TinCommands2, and the view model's close action and the close button both call Close.
 */
using System.Windows;
using System.Windows.Controls;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;
using Singletons;

namespace CYLAVIO.Views.Topography_Views
{
    public partial class RemovePointsTin_View : Window
    {
        private RemovePointsTin_VM viewModel;

        public RemovePointsTin_View(TinDataset tds)
        {
            InitializeComponent();
            viewModel = new RemovePointsTin_VM(tds);
            DataContext = viewModel;
            // The click handler reads the field when it runs, so it always receives the view model
            // created just above.
            okButton.Click += (s, e) => Singletons.TinCommands2.CreateTinFromPoints(viewModel);
            Title = SlotHolder076.FormatValue(StringTable.ReadInternedString(39768));
            firstLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(39791));
            secondLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(39812));
            thirdLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(39833));
            firstRadioButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(39854));
            secondRadioButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(39875));
            okButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33642));
            closeButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33653));
            // Close is supplied only if the view model has no close action yet, which lets the
            // view model close this window.
            if (viewModel?.CloseAction == null) viewModel.CloseAction = Close;
        }

        private void click_close(object sender, RoutedEventArgs e) => Close();

        /// <summary>
        /// OK is enabled if any one condition holds. For example, with the second radio button
        /// unchecked and all three boxes empty or whitespace, OK is disabled; typing a digit into
        /// any box enables it.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Habilitar OK si hay al menos una acción válida
            okButton.IsEnabled =
                (secondRadioButton.IsChecked == true) ||
                (!string.IsNullOrWhiteSpace(firstTextBox.Text)) ||
                (!string.IsNullOrWhiteSpace(secondTextBox.Text)) ||
                (!string.IsNullOrWhiteSpace(thirdTextBox.Text));
        }
    }
}
