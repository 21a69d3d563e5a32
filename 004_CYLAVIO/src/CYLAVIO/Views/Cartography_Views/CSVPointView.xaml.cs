using CYLAVIO.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// CSV Point View
    /// </summary>
    public partial class CSVPointView : Window
    {
        /// <summary>
        /// View Model
        /// </summary>
        UniqueCodes.UniqueCodeViewModel _cfgVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSVPointView"/> class.
        /// </summary>
        /// <param name="tps">The TPS.</param>
        public CSVPointView(List<topoPoint> tps)
        {
            this.InitializeComponent();
            this.Title = LanguageManager.GetString("CSVPointView_Title");
            selectButton.Content = LanguageManager.GetString("CSVPointView_Select");
            closeButton.Content = LanguageManager.GetString("CSVPointView_Close");
            _cfgVM = new UniqueCodes.UniqueCodeViewModel(tps);
            this.DataContext = _cfgVM;

            // Only fills the before-save step when the view model has none yet, so a handler it
            // already holds is kept; otherwise its OK command closes this window before placing.
            if (_cfgVM.GetBeforeSaveAction() == null) _cfgVM.SetBeforeSaveAction(new Action(Close));
        }

        /// <summary>
        /// Handles the Click event of the click_close control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the Click event of the SymbolSelector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SymbolSelector_Click(object sender, EventArgs e)
        {
            
            var btn = sender as Button;
            // The button's DataContext is the row's uniqueCodePoint, set by the ListView item
            // template.
            var currCode = ((uniqueCodePoint)btn.DataContext).code;

            // The picker opens on the last symbol chosen in any row, so consecutive codes can
            // reuse one symbol quickly.
            var psvVM = new PointSymbolView(Settings.SYM_Settings.csvCurrSymbol);
            var result = psvVM.ShowDialog();
            // A picker closed without OK leaves the button, the code and the default symbol
            // unchanged.
            if (!psvVM.vm.Res) return;
            var symbol = new ImageBrush();
            symbol.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(psvVM.vm.getSelectedSymbol.blockImageData.filePath));

            btn.Background = symbol;
            // First() throws if no entry matches currCode; the button's DataContext comes from
            // uniqueRecs, so a match is expected while the list is unchanged.
            _cfgVM.uniqueRecs.Where(cfv => cfv.code == currCode).First().ps = psvVM.vm.getSelectedSymbol;
            _cfgVM.uniqueRecs.Where(cfv => cfv.code == currCode).First().IsEnabled = true;   // set code to visible
            // Stored after the code is updated, so the next pick for any code starts from this
            // symbol.
            Settings.SYM_Settings.csvCurrSymbol = psvVM.vm.getSelectedSymbol;
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
