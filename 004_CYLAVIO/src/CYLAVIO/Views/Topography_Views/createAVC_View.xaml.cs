/*
 * Code-behind for a window that builds an AvcViewModel from a list of TinDataset objects and binds
 * it as DataContext. The user picks outputs with three check boxes and enters values in three
 * validated number boxes. The Export button runs TopographyCommands.ComputeCutFillVolumes, while
 * ticking the third box asks for an .xlsx path that is stored on the view model. Each handler
 * below, except click_close and ComboBox_Loaded, recomputes one rule: Export is enabled only when
 * at least one box is ticked and no number box has a validation error.
 */
using CYLAVIO.Models.Topography;
using Singletons;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// Interaction logic for createAVC_View.xaml
    /// </summary>
    public partial class createAVC_View : Window
    {
        /// <summary>
        /// The same instance is the window's DataContext, so XAML bindings and the code below share
        /// its state.
        /// </summary>
        AvcViewModel _viewModel;

        public createAVC_View(List<TinDataset> tds)
        {
            InitializeComponent();
            Title = "";
            LabelName.Content = "";
            LabelUnits.Content = "";
            LabelMinimum.Content = "";
            LabelMaximum.Content = "";
            LabelInterval.Content = "";
            LabelFormat.Content = "";
            FirstCheckBox.Content = "";
            SecondCheckBox.Content = "";
            ThirdCheckBox.Content = "";
            // Starting with the first box ticked means the rule that at least one box is ticked
            // already holds when the window opens.
            FirstCheckBox.IsChecked = true;
            ExportButton.Content = "";
            CloseButton.Content = "";

            _viewModel = new AvcViewModel(tds);
            DataContext = _viewModel;
            // The call passes nothing from this window, so any input it uses must reach it some
            // other way, such as through the view model.
            ExportButton.Click += (s, e) => TopographyCommands.ComputeCutFillVolumes();
            // This gives the view model a way to close this window, and an action it has already
            // set is kept.
            if (_viewModel.CloseAction == null)
                _viewModel.CloseAction = new Action(this.Close);
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Raised by ThirdCheckBox's Click in the XAML, so each click that ticks that box opens the
        /// save dialog. Cancelling or unticking clears CreateFile but leaves any earlier
        /// textFilePath in place.
        /// </summary>
        private void Export_Click(object sender, EventArgs e)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.DefaultExt = "xlsx";
            dialog.Filter = "Excel documents (.xlsx)|*.xlsx";

            // ShowDialog returns a nullable bool that is true only when the user confirms a file;
            // if the third box is unticked, no dialog appears and the result is false.
            var result = ThirdCheckBox.IsChecked == true ? dialog.ShowDialog() : false;
            if (result == true)
            {
                _viewModel.textFilePath = dialog.FileName;
                _viewModel.CreateFile = true;
            }
            else
                _viewModel.CreateFile = false;

            // Export is enabled first and then switched off by any failing check, so one failed
            // condition is enough to disable it.
            ExportButton.IsEnabled = true;
            if (FirstCheckBox.IsChecked == false && SecondCheckBox.IsChecked == false && ThirdCheckBox.IsChecked == false)
                ExportButton.IsEnabled = false;
            if (Validation.GetHasError(NumberBoxTwo))
                ExportButton.IsEnabled = false;
            if (Validation.GetHasError(NumberBoxOne))
                ExportButton.IsEnabled = false;
            if (Validation.GetHasError(NumberBoxThree))
                ExportButton.IsEnabled = false;
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            // An empty ComboBox is left alone; otherwise the code looks up a ToggleButton named
            // toggleButton in its template, then a Border named templateRoot in that button's
            // template.
            ComboBox control = sender as ComboBox;
            if (control.Items.Count > 0)
            {
                ControlTemplate ct = control.Template;
                ToggleButton tb = ct.FindName("toggleButton", control) as ToggleButton;
                ControlTemplate ct2 = tb.Template;
                Border MyBorder = ct2.FindName("templateRoot", tb) as Border;
                // Setting the brushes on the template's Border replaces the default look with a
                // black outline on white.
                MyBorder.BorderBrush = System.Windows.Media.Brushes.Black;
                MyBorder.Background = System.Windows.Media.Brushes.White;
            }
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on each edit to a number box, so a value that fails validation disables Export
            // straight away.
            ExportButton.IsEnabled = true;
            if (FirstCheckBox.IsChecked == false && SecondCheckBox.IsChecked == false && ThirdCheckBox.IsChecked == false)
                ExportButton.IsEnabled = false;
            if (Validation.GetHasError(NumberBoxTwo))
                ExportButton.IsEnabled = false;
            if (Validation.GetHasError(NumberBoxOne))
                ExportButton.IsEnabled = false;
            if (Validation.GetHasError(NumberBoxThree))
                ExportButton.IsEnabled = false;
        }

        private void click_CHK1(object sender, RoutedEventArgs e)
        {
            // Unticking the last ticked box disables Export, and ticking one turns it back on only
            // if no number box has an error.
            ExportButton.IsEnabled = true;
            if (FirstCheckBox.IsChecked == false && SecondCheckBox.IsChecked == false && ThirdCheckBox.IsChecked == false)
            {
                ExportButton.IsEnabled = false;
            }
            if (Validation.GetHasError(NumberBoxTwo))
            {
                ExportButton.IsEnabled = false;
            }
            if (Validation.GetHasError(NumberBoxOne))
            {
                ExportButton.IsEnabled = false;
            }
            if (Validation.GetHasError(NumberBoxThree))
                ExportButton.IsEnabled = false;
        }

        private void click_CHK2(object sender, RoutedEventArgs e)
        {
            ExportButton.IsEnabled = true;
            if (FirstCheckBox.IsChecked == false && SecondCheckBox.IsChecked == false && ThirdCheckBox.IsChecked == false)
            {
                ExportButton.IsEnabled = false;
            }
            if (Validation.GetHasError(NumberBoxTwo))
            {
                ExportButton.IsEnabled = false;
            }
            if (Validation.GetHasError(NumberBoxOne))
            {
                ExportButton.IsEnabled = false;
            }
            if (Validation.GetHasError(NumberBoxThree))
                ExportButton.IsEnabled = false;
        }
    }
}
