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
        ViewModels.Cartography_ViewModels.CSV_Point_In _cfgVM;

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
            _cfgVM = new ViewModels.Cartography_ViewModels.CSV_Point_In(tps);
            this.DataContext = _cfgVM;

            // Only fills AG_Close when the view model has none yet, so a handler it already holds
            // is kept; otherwise the view model can close this window through Close.
            if (_cfgVM.AG_Close == null) _cfgVM.AG_Close = new Action(Close);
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
            // A picker without a view model leaves the button, the code and the default symbol
            // unchanged.
            if (psvVM.vm == null) return;
            var symbol = new ImageBrush();
            symbol.ImageSource = ((System.Drawing.Bitmap)psvVM.vm.currentBmp).ToBitmapImage();

            btn.Background = symbol;
            // First() throws if no entry matches currCode; the button's DataContext comes from
            // uniqueCodes, so a match is expected while the list is unchanged.
            _cfgVM.uniqueCodes.Where(cfv => cfv.code == currCode).First().symbol = psvVM.vm.currentBmp;
            _cfgVM.uniqueCodes.Where(cfv => cfv.code == currCode).First().visible = true;   // set code to visible
            // Stored after the code is updated, so the next pick for any code starts from this
            // symbol.
            Settings.SYM_Settings.csvCurrSymbol = psvVM.vm.currentBmp;
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
