/*
 * Shows a window bound to a PolylinePointAdder_VM created without arguments and kept in the public
 * ViewModel field. The view model closes the window through RequestFinish unless it already had a
 * callback.
 */
namespace CYLAVIO.Views.PG_Views
{
    using System.Windows;
    using System.Windows.Controls;
    using CYLAVIO.ViewModels.PG_VMs;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;

    /// <summary>
    /// Interaction logic for PolylinePointsAdderView.xaml
    /// </summary>
    public partial class PolylinePointsAdderView : Window
    {

        public PolylinePointAdder_VM ViewModel;


        public PolylinePointsAdderView()
        {
            InitializeComponent();
            ViewModel = new PolylinePointAdder_VM();
            this.DataContext = ViewModel;

            if (ViewModel.RequestFinish == null)
                ViewModel.RequestFinish = () => this.Close();

        }


    }
}
