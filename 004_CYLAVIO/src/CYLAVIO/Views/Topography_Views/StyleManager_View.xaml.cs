/*
 * Wraps a list of ProfileStyle objects in a view model that becomes the window's data context.
 */
using System.Collections.Generic;
using System.Windows;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    public partial class StyleManager_View : Window
    {
        private StyleManager_VM viewModel;

        public StyleManager_View(List<ProfileStyle> styles)
        {
            InitializeComponent();
            viewModel = new StyleManager_VM(styles);
            DataContext = viewModel;
            // Close is supplied only when no close action is set, so the view model can close this
            // window.
            if (viewModel?.CloseAction == null) viewModel.CloseAction = Close;
        }
    }
}
