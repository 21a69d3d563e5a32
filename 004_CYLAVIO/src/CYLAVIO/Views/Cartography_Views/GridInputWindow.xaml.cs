/*
 * A WPF dialog for entering grid settings. It labels its controls through LanguageManager, then
 * builds a GridInputViewModel either from two corner points or from an xData dictionary plus an
 * ObjectId, and sets that view model as the DataContext. If the view model has no CloseAction, the
 * window's Close is wired in. The OK and Close buttons both invoke that action, and clicking a
 * bordered option hands its GridOption to the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace CYLAVIO.Views.Cartography_Views
{
    public partial class GridInputWindow : Window
    {
        /// <summary>
        /// Holds the same view model object that both constructors assign to DataContext, so the
        /// button handlers can reach it directly.
        /// </summary>
        private GridInputViewModel viewModel;
        #region Constructors
        /// <summary>
        /// Builds a new grid from the two corner points, using the given projection and unit.
        /// </summary>
        public GridInputWindow(Point3d firstCorner, Point3d secondCorner, Projection prj, UnitLANNODEX lannodex)
        {
            this.InitializeComponent();
            // Must run after InitializeComponent, because the named controls it sets are created
            // there and are null before it.
            this.SetLanguage();
            viewModel = new GridInputViewModel(firstCorner, secondCorner, prj, lannodex);
            this.DataContext = viewModel;
            // Only fills CloseAction when the view model left it null, so an action the view model
            // set itself is kept.
            if (viewModel.CloseAction == null)
                viewModel.CloseAction = new Action(this.Close);
        }
        /// <summary>
        /// Restores settings from a key/value dictionary read from the drawing entity identified by
        /// the ObjectId.
        /// </summary>
        public GridInputWindow(Dictionary<string, string> xData, Projection prj, UnitLANNODEX lannodex, ObjectId id)
        {
            this.InitializeComponent();
            this.SetLanguage();
            viewModel = new GridInputViewModel(xData, prj, lannodex, id);
            this.DataContext = viewModel;
            if (viewModel.CloseAction == null)
                viewModel.CloseAction = new Action(this.Close);
        }
        #endregion
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Does exactly what the Close button does: it calls CloseAction, which by default
            // closes the window.
            viewModel.CloseAction();
        }

        private void SetLanguage()
        {
            this.Title = LanguageManager.GetString("MapElement");
            firstOptionsGroup.Header = LanguageManager.GetString("GridType");
            spacingGroup.Header = LanguageManager.GetString("GridSpacing");
            gridOptionRadio1.Content = LanguageManager.GetString("GridOption1");
            gridOptionRadio2.Content = LanguageManager.GetString("GridOption2");
            gridOptionRadio3.Content = LanguageManager.GetString("GridOption3");
            gridOptionRadio4.Content = LanguageManager.GetString("GridOption4");
            gridOptionRadio5.Content = LanguageManager.GetString("GridOption5");
            infoText1.Text = LanguageManager.GetString("GridInfo1");
            infoText2.Text = LanguageManager.GetString("GridInfo2");
            infoText3.Text = LanguageManager.GetString("GridInfo3");
            infoText5.Text = LanguageManager.GetString("GridInfo5");
            infoText7.Text = LanguageManager.GetString("GridInfo7");
            infoText8.Text = LanguageManager.GetString("GridInfo8");
            infoText10.Text = LanguageManager.GetString("GridInfo10");
            infoText11.Text = LanguageManager.GetString("GridInfo11");
            infoText12.Text = LanguageManager.GetString("GridInfo12");
            infoText6.Text = LanguageManager.GetString("GridInfo6");
            infoText4.Text = LanguageManager.GetString("GridInfo4");
            fieldLabel1.Content = LanguageManager.GetString("GridLabel1");
            fieldLabel2.Content = LanguageManager.GetString("GridLabel2");
            fieldLabel3.Content = LanguageManager.GetString("GridLabel3");
            fieldLabel4.Content = LanguageManager.GetString("GridLabel4");
            fieldLabel5.Content = LanguageManager.GetString("GridLabel5");
            fieldLabel6.Content = LanguageManager.GetString("GridLabel6");
            toggleCheckBox.Content = LanguageManager.GetString("GridToggle");
            okButton.Content = LanguageManager.GetString("OK");
            closeButton.Content = LanguageManager.GetString("Close");
        }

        private void Border_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Reacts only when the clicked Border's DataContext is a GridOption and the window's
            // DataContext is the view model; any other click is ignored.
            if (sender is System.Windows.Controls.Border border && border.DataContext is GridOption option)
            {
                if (this.DataContext is GridInputViewModel viewModel)
                {
                    viewModel.SelectOption(option);
                }
            }
        }
        private void click_close(object sender, RoutedEventArgs e)
        {
            // Calls the same CloseAction as OK.
            viewModel.CloseAction();
        }
    }
}
