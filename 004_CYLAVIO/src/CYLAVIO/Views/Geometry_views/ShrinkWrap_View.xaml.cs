/*
 * A window that wraps the selected object ids and an offset distance in a ShrinkWrapVM, makes it
 * the data context and shows its ShaveValue in a text label. The OK button passes the view model
 * to SectionDrawing.DrawBaselineProfile, and moving the slider refreshes the label from
 * ShaveValue.
 */
using CYLAVIO.ViewModels.Geometry_VMs;
using Singletons;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using System.Windows;
using System.Windows.Controls;

namespace CYLAVIO.Views.Geometry_views
{
    /// <summary>
    /// Interaction logic for ShrinkWrap_View.xaml
    /// </summary>
    public partial class ShrinkWrap_View : Window
    {
        #region MEMBER VARIABLES -----------------------------------------------
        #region PRIVATE PROPERTIES ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
        private ShrinkWrapVM viewModel;

        private string[] ArrayCB_Items;

        private double[] ArrayTB_Boxes;

        private int intCount = 0;
        #endregion PRIVATE PROPERTIES ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
        #endregion MEMBER VARIABLES --------------------------------------------

        public ShrinkWrap_View(List<ObjectId> ids, double offsetDist)
        {
            InitializeComponent();
            // The offset distance becomes the starting ShaveValue.
            viewModel = new ShrinkWrapVM { ShaveValue = offsetDist, SelectedIds = new ObjectIdCollection(ids.ToArray()) };
            DataContext = viewModel;
            // This handler only starts the drawing; it does not close the window.
            OkButton.Click += (s, e) => SectionDrawing.DrawBaselineProfile(viewModel);
            // Fills the label once, so it shows the initial ShaveValue before the slider is moved.
            UpdateTextBlock();
        }



        #region PRIVATE METHODS ******************************************************
        #region BASE METHODS +++++++++++++++++++++++++++++++++++++++++++++++++++++++

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The label is refreshed from the view model rather than from the event's new value.
            UpdateTextBlock();
        }

        private void click_close(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion BASE METHODS +++++++++++++++++++++++++++++++++++++++++++++++++++++++

        #region HELPER FUNCTIONS ++++++++++++++++++++++++++++++++++++++++++++++++++++++

        private void UpdateTextBlock()
        {
            // The slider's ValueChanged event can fire during InitializeComponent, before
            // viewModel is assigned, so this check skips that call.
            if (viewModel != null)
            {
                // Convert.ToString formats with the current culture, so 2.5 shows as "2,5" under a
                // comma-decimal culture.
                ValueLabel.Text = Convert.ToString(viewModel.ShaveValue);
            }
        }



        #endregion HELPER FUNCTIONS ++++++++++++++++++++++++++++++++++++++++++++++++++++++
        #endregion PRIVATE METHODS ***************************************************
    }
}
