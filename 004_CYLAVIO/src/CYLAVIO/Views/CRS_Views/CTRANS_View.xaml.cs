/*
 * Builds a localized window for a coordinate transformation computed from datum points, an X/Y
 * extent and Helmert parameters, all handed to a TransformCalculation that becomes the data
 * context; the view model can close the window through its OnRequestClose callback.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CYLAVIO.Models.Geodetic;
using Singletons;
using bestfitlib.helmert2D;

namespace CYLAVIO.Views.CRS_Views
{
    public partial class CTRANS_View : Window
    {
        private TransformCalculation _viewModel;

        public CTRANS_View(List<DatumPoint> dPoints, double minX, double minY, double maxX, double maxY, helmertParam param)
        {
            InitializeComponent();

            Title = LanguageManager.GetString("trans_title");
            headerLabel.Content = LanguageManager.GetString("trans_cTrans_text");
            subtitleLabel.Content = LanguageManager.GetString("trans_inverseCTrans_text");
            useScaleCheckBox.Content = LanguageManager.GetString("trans_observations_text");

            applyButton.Content = LanguageManager.GetString("all_accept");
            closeButton.Content = LanguageManager.GetString("all_cancel");

            _viewModel = new TransformCalculation(dPoints, minX, minY, maxX, maxY, param);
            DataContext = _viewModel;

            // Only fills in the close callback if the view model has none, so one it set itself is
            // kept.
            if (_viewModel.OnRequestClose == null)
            {
                _viewModel.OnRequestClose = () => Close();
            }
        }

        /// <summary>
        /// Cancel closes the window directly, without going through the view model.
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
