/*
 * Binds a TinMergeViewModel whose CloseRequested callback sets DialogResult to its success flag,
 * which in WPF closes a window shown with ShowDialog.
 */
using System.Windows;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    public partial class TinMergeWindow : Window
    {
        private readonly TinMergeViewModel _viewModel;

        public TinMergeWindow()
        {
            InitializeComponent();
            _viewModel = new TinMergeViewModel();
            _viewModel.CloseRequested = (success) => {
                DialogResult = success;
            };
            DataContext = _viewModel;
        }
    }
}
