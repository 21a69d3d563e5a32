/*
 * Lets the user pick a table, then select objects in the active drawing and either attach that
 * table to them or add them as its features. The view model, built from the table list and the
 * attach flag, holds the selected row and the mode. The window closes through the view model's
 * CloseAction or after a completed selection.
 */
using CYLAVIO.Models.DataModel;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.ViewModels.DataModel_VMs;
using Singletons;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CYLAVIO.Views.DataModel_Views
{
    public partial class AttachData_View : Window
    {
        private TableSelectionViewModel _viewModel;

        public AttachData_View(List<SP_DataTable> tables, string Title, bool attach)
        {

            InitializeComponent();
            _viewModel = new TableSelectionViewModel(tables, attach);
            DataContext = _viewModel;
            this.Title = Title;
            // CloseAction is set only when the view model has none, so the view model can close
            // this window by invoking it.
            if(_viewModel.CloseAction == null)
                _viewModel.CloseAction = Close;

        }

        private void StringListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The object button stays disabled until a list item is selected.
            bool isAnySelected = stringListBox.SelectedItem != null;
            selectObjectsButton.IsEnabled = isAnySelected;
        }

        private void Select_Objects(object sender, RoutedEventArgs e)
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // The interaction scope, tied to this window, spans the selection prompt and is
            // disposed when the using block ends.
            using (var prevUI = ed.StartUserInteraction(this))
            {
                PromptSelectionOptions pso = new PromptSelectionOptions();
                // Select objects
                PromptSelectionResult psr = ed.GetSelection();

                // A cancelled or failed prompt returns with the dialog still open, so the user can
                // try again.
                if (psr.Status != PromptStatus.OK)
                {
                    return;
                }

                SelectionSet selSet = psr.Value;
                if (selSet != null)
                {
                    // The selection is passed to the view model first. In attach mode the selected
                    // table is attached to the selection; otherwise the user confirms before it is
                    // added as features.
                    _viewModel.AddFeatures(selSet);
                    if (_viewModel.AddMode)
                        DrawingTableStore.AttachTableToSelection(_viewModel.SelectedRow, selSet);
                    else
                    {
                        // Answering No returns without adding anything and leaves the dialog open.
                        if (System.Windows.Forms.MessageBox.Show("Proceed anyway? There are no features in this selection of type " + TableSelectionViewModel.TableName, "", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No) return;
                        DrawingTableStore.AddFeatures(_viewModel.SelectedRow, selSet);
                    }
                }
                else return;

                prevUI.End();
            }



            // Reached only after a selection was processed, because every earlier return keeps the
            // dialog open.
            Close();
        }

    }
}
