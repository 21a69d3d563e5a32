/*
 * A WPF dialog that fills its labels with translated text from LanguageManager and binds its
 * controls to an ImageLocation_VM built from the given projection and lannodex. The constructor
 * sets the view model as DataContext and gives it a way to close the window. The symbol button
 * opens a modal point-symbol picker. A confirmed choice there sets both the preview image and the
 * view model's Symbol.
 */
using CYLAVIO.Models;
using CYLAVIO.ViewModels.Import_VMs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CYLAVIO.Views.Import_Views
{
    /// <summary>
    /// Passes each binding value through unchanged in both directions, so adding it to a binding
    /// only adds debug output.
    /// </summary>
    public class DebugConverter : System.Windows.Data.IValueConverter
    {
        public DebugConverter()
        {
        }

        public object Convert(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            // Writes the value passing through the binding to the debug output
            System.Diagnostics.Debug.WriteLine(string.Format("DebugConverter value: {0}", value));
            return value;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Convert logs, so values written back from target to source are not traced.
            return value;
        }
    }

    public partial class ImportLocation_View : Window
    {
        private ImageLocation_VM vm;    // View Model

        public ImportLocation_View(Projection prj, UnitLANNODEX lannodex)
        {
            // InitializeComponent must run first, because the named controls used by
            // ApplyTranslations are null until the XAML is loaded.
            this.InitializeComponent();
            this.ApplyTranslations();
            // 
            this.vm = new ImageLocation_VM(prj, lannodex);
            // 
            this.DataContext = this.vm;
            // 
            if (this.vm.closeMethod == null) this.vm.closeMethod = () =>
            {
                // The window's close is installed only when the view model has no close action
                // yet, so one that is already set is kept. Calling closeMethod from the view model
                // then closes this window.
                this.Close();
            };
        }

        /// <summary>
        /// Each call overwrites the control texts with the current LanguageManager strings, looked
        /// up one key per control.
        /// </summary>
        private void ApplyTranslations()
        {
            this.Title = LanguageManager.GetString("ImportLocation_Title");
            this.ExistingLocationRadio.Content = LanguageManager.GetString("ImportLocation_ExistingLocation");
            this.NewLocationRadio.Content = LanguageManager.GetString("ImportLocation_NewLocation");
            this.ShowGridCheckBox.Content = LanguageManager.GetString("ImportLocation_ShowGrid");
            this.ShowNamesCheckBox.Content = LanguageManager.GetString("ImportLocation_ShowNames");
            this.LocationLabel.Content = LanguageManager.GetString("ImportLocation_Location");
            this.SymbolLabel.Content = LanguageManager.GetString("ImportLocation_Symbol");
            this.ScaleLabel.Content = LanguageManager.GetString("ImportLocation_Scale");
            this.StatusLabel.Content = LanguageManager.GetString("ImportLocation_Status");
            this.LocationGroup.Header = LanguageManager.GetString("ImportLocation_LocationGroup");
        }

        private void SymbolSelector_Click(object sender, RoutedEventArgs e)
        {
            var gp = sender as Button;
            var SymbolSelector = new Cartography_Views.PointSymbolView("");
            // The dialog result is ignored; the selection is read from the picker's view model
            // instead, which records in Res that OK was pressed.
            bool? dialogResult = LanlaZa.ApplicationServices.Application.ShowModalWindow(this, SymbolSelector);
            if (SymbolSelector.vm.Res)
            {
                // The symbol's file path is parsed as an absolute Uri, so a relative or empty path
                // makes the Uri constructor throw before any image loads.
                System.Windows.Media.ImageBrush brushImg = new System.Windows.Media.ImageBrush();
                // The preview and the view model's Symbol are both taken from the same
                // selected symbol, so they stay in step.
                brushImg.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(SymbolSelector.vm.getSelectedSymbol.blockImageData.filePath));
                this.SymbolPreviewImage.Source = brushImg.ImageSource;
                this.vm.Symbol = SymbolSelector.vm.getSelectedSymbol;
            }
        }

        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            // The popup stays open until CloseInfoPopup_Click sets IsOpen back to false, unless
            // the popup's own StaysOpen behaviour closes it first.
            this.InfoPopup.IsOpen = true;
        }

        private void CloseInfoPopup_Click(object sender, RoutedEventArgs e)
        {
            this.InfoPopup.IsOpen = false;
        }
    }
}
