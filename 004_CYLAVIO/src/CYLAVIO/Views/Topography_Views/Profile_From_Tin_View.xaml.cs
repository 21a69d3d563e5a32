/*
 * A WPF dialog where the user picks an alignment and a TIN, optionally chooses a CSV file, and
 * then plots a profile. Each constructor translates the visible labels, builds a view model from
 * the given lists and makes it the DataContext. Plot hands that view model to a shared builder,
 * and the builder can close the window through the view model's CloseAction. The export handlers
 * set the view model's Export4Csv and FilePath, so they must run before Plot for an export to take
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Microsoft.Win32;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    public partial class Profile_From_Tin_View : Window
    {
        /// <summary>
        /// Created in either constructor and read by every handler, so the handlers assume a
        /// constructor has already run.
        /// </summary>
        private Profile_From_Tin_VM context;
        public List<Alignment> alignments = new List<Alignment>();

        /// <summary>
        /// Overload for TINs given by name; the combo box then lists these strings.
        /// </summary>
        public Profile_From_Tin_View(List<Alignment> alignments, List<string> Tins)
        {
            InitializeComponent();
            AlignmentLabel.Content = Utils.LanguagesTranslation("Alignment");
            TinLabel.Content = Utils.LanguagesTranslation("TIN");
            ExportCheckBox.Content = Utils.LanguagesTranslation("Export to CSV");
            Title = Utils.LanguagesTranslation("Profile From Tin");
            PlotButton.Content = Utils.LanguagesTranslation("Plot");
            CloseButton.Content = Utils.LanguagesTranslation("Close");

            context = new Profile_From_Tin_VM(alignments, Tins);
            this.DataContext = context;
            // The whole view model is passed, so whatever selections and export settings it holds
            // at click time are what the builder sees.
            PlotButton.Click += (s, e) => Singletons.CrossSectionBuilder2.CreateProfileFromTinVM(context);
            // Set only when the view model has no close action yet, so an existing one is kept.
            if (context.CloseAction == null)
                context.CloseAction = new Action(this.Close);
            this.TinComboBox.ItemsSource = Tins;
        }

        /// <summary>
        /// Overload for TinDataset objects; the combo box shows the same objects the view model
        /// receives.
        /// </summary>
        public Profile_From_Tin_View(List<Alignment> alignments, List<TinDataset> Tins)
        {
            InitializeComponent();
            AlignmentLabel.Content = Utils.LanguagesTranslation("Alignment");
            TinLabel.Content = Utils.LanguagesTranslation("TIN");
            Title = Utils.LanguagesTranslation("Profile From Tin");
            PlotButton.Content = Utils.LanguagesTranslation("Plot");
            CloseButton.Content = Utils.LanguagesTranslation("Close");

            context = new Profile_From_Tin_VM(alignments, Tins);
            this.DataContext = context;
            PlotButton.Click += (s, e) => Singletons.CrossSectionBuilder2.CreateProfileFromTinVM(context);
            if (context.CloseAction == null)
                context.CloseAction = new Action(this.Close);
            this.TinComboBox.ItemsSource = Tins;
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void EnableDisable_Plot(object sender, EventArgs e)
        {
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text change enables Plot again.
            this.PlotButton.IsEnabled = true;
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            // Restyling applies only to lists longer than 20 items; with exactly 20 the default
            // look stays.
            if (comboBox.Items.Count > 20)
            {
                ControlTemplate controlTemplate = comboBox.Template;
                // These lookups expect the combo box template to have a part named "DropDown"
                // whose own template has a part named "ButtonBorder".
                ToggleButton toggleButton = controlTemplate.FindName("DropDown", comboBox) as ToggleButton;
                ControlTemplate controlTemplate1 = toggleButton.Template;
                Border border = controlTemplate1.FindName("ButtonBorder", toggleButton) as Border;
                border.BorderBrush = new SolidColorBrush(Colors.LightGray);
                border.Background = new SolidColorBrush(Colors.White);
            }
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            // When Profile3D_HasValue is set, export is forced off whatever the check box shows.
            if (context.Profile3D_HasValue)
            {
                context.Export4Csv = false;
                PlotButton.IsEnabled = true;
            }
            else if (ExportCheckBox.IsChecked != true)
            {
                context.Export4Csv = false;
                PlotButton.IsEnabled = true;
            }
            else
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "CSV (*.csv)|*.csv";
                saveFileDialog.DefaultExt = ".csv";
                var showDialog = saveFileDialog.ShowDialog();
                // GetValueOrDefault treats a null dialog result like Cancel.
                if (showDialog.GetValueOrDefault())
                {
                    context.FilePath = saveFileDialog.FileName;
                    context.Export4Csv = true;
                }
                else
                {
                    // Cancelling the file dialog unticks the box so it matches the view model.
                    ExportCheckBox.IsChecked = false;
                    context.Export4Csv = false;
                }
                // Plot is enabled on every branch, whether or not a file was chosen.
                PlotButton.IsEnabled = true;
            }
        }

        private void Export_Click( object sender, System.EventArgs e )
        {
            // This EventArgs overload never reads the check box, so without Profile3D it always
            // asks for a file path.
            if (context.Profile3D_HasValue)
            {
                context.Export4Csv = false;
                PlotButton.IsEnabled = true;
            }
            else
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "CSV (*.csv)|*.csv";
                saveFileDialog.DefaultExt = ".csv";
                var showDialog = saveFileDialog.ShowDialog();
                if (showDialog.GetValueOrDefault())
                {
                    context.FilePath = saveFileDialog.FileName;
                    context.Export4Csv = true;
                    context.Export4Csv = true;
                }
                else
                    context.Export4Csv = false;
                PlotButton.IsEnabled = true;
            }
         }
    }
}
