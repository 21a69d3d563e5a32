/*
 * Shows a window built on a CreateAtlasPDF_VM made from name/flag pairs, binds that view model as
 * the data context, and passes it the window's Close so closing can come from either side.
 */
using CYLAVIO.ViewModels.Cartography_VMs;

using System.Collections.Generic;
using System.Windows;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for CreateAtlasPDF_View.xaml
    /// </summary>
    public partial class CreateAtlasPDF_View : Window
    {
        private CreateAtlasPDF_VM ViewModel;
        public CreateAtlasPDF_View(List<(string,bool)> atlasnames)
        {
            InitializeComponent();
            Title = "Create PDF Atlas";
            exportButton.Content = "";
            closeButton.Content = "";
            atlasLabel.Content = "";

            ViewModel = new CreateAtlasPDF_VM(atlasnames);
            DataContext = ViewModel;

            // Close is assigned only when the view model has not already set its own CloseAction,
            // so one it supplies is kept.
            if (ViewModel?.CloseAction == null)
                ViewModel.CloseAction = Close;
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
