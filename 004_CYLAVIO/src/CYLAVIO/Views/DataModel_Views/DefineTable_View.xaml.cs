/*
 * Hosts the table definition view model built from the given tables. OK forwards to the view
 * model's Ok, and the view model closes the window through CloseAction.
 */
using CYLAVIO.ViewModels.DataModel_VMs;
using System.Collections.Generic;
using System.Windows;

namespace CYLAVIO.Views.DataModel_Views
{
    public partial class DefineTable_View : Window
    {
        private DataTable_VM _viewModel;
        public DefineTable_View(List<Models.DataModel.SP_DataTable> tables)
        {
            InitializeComponent();
            _viewModel = new DataTable_VM(tables);
            DataContext = _viewModel;
            if(_viewModel.CloseAction == null)
                _viewModel.CloseAction = Close;

        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // The window does not close itself here; closing is left to the view model.
            _viewModel.Ok();
        }

    }
}
