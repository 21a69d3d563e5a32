/*
 * Shows a localized window for a drawing's coordinate reference settings, passing country, name
 * and lannodex unit to a DwgTransformation that serves as data context. Constructor order matters:
 * InitializeComponent must create the named labels and text blocks before their text is set, then
 * the view model is built and bound, and finally its OnRequestClose callback is wired to close
 * this window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Singletons;

namespace CYLAVIO.Views.CRS_Views
{
    public partial class DWG_Trans_View : Window
    {
        private DwgTransformation _viewModel;

        public DWG_Trans_View(string country, string name, Models.UnitLANNODEX lannodex)
        {
            InitializeComponent();

            Title = LanguageManager.GetString("dwg_title");
            countryLabel.Content = LanguageManager.GetString("dwg_country");
            nameLabel.Content = LanguageManager.GetString("dwg_name");
            lannodexLabel.Content = LanguageManager.GetString("dwg_lannodex");
            datumLabel.Content = LanguageManager.GetString("dwg_datum");
            projectionLabel.Content = LanguageManager.GetString("dwg_projection");
            zoneLabel.Content = LanguageManager.GetString("dwg_utmZone");
            eastingLabel.Content = LanguageManager.GetString("dwg_falseEasting");
            northingLabel.Content = LanguageManager.GetString("dwg_falseNorthing");
            scaleFactorLabel.Content = LanguageManager.GetString("dwg_scaleFactor");
            convergenceLabel.Content = LanguageManager.GetString("dwg_convergence");
            heightLabel.Content = LanguageManager.GetString("dwg_heights");
            elevationLabel.Content = LanguageManager.GetString("dwg_elevation");

            // Inlines are cleared before the bold run is added, so any text declared in the markup
            // is replaced rather than doubled.
            countryValue.Inlines.Clear();
            countryValue.Inlines.Add(new Run(LanguageManager.GetString("dwg_country_value")) { FontWeight = FontWeights.Bold });
            nameValue.Inlines.Clear();
            nameValue.Inlines.Add(new Run(LanguageManager.GetString("dwg_name_value")) { FontWeight = FontWeights.Bold });
            unitValue.Inlines.Clear();
            unitValue.Inlines.Add(new Run(LanguageManager.GetString("dwg_unit_value")) { FontWeight = FontWeights.Bold });

            acceptButton.Content = LanguageManager.GetString("all_accept");
            closeButton.Content = LanguageManager.GetString("all_cancel");

            _viewModel = new DwgTransformation(country, name, lannodex);
            DataContext = _viewModel;

            // The close hook is set only when empty, keeping any callback the view model assigned
            // on creation.
            if (_viewModel.OnRequestClose == null)
            {
                _viewModel.OnRequestClose = () => Close();
            }
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Both the accept and cancel handlers just close the window; this code reads nothing back
        /// from the view model.
        /// </summary>
        private void acceptButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
