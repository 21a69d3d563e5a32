/*
 * Shows a CSV import dialog whose grid previews the given table ten rows at a time, while the
 * window's other controls bind to an ImportCSV_VM built from the same table, fields and flag. Each
 * page is a schema clone holding copies of rows, so cell edits are written by CellEditEnding both
 * to the page row and to the view model's CSVTable at the absolute row index. The current page
 * number and the static page size are read by the navigation buttons and the edit handler alike.
 * The text-box and check-box handlers keep Import disabled while either number box reports a
 * validation error.
 */
using CYLAVIO.ViewModels.Import_VMs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CYLAVIO.Views.Import_Views
{
    /// <summary>
    /// Interaction logic for ImportCSV_View.xaml
    /// </summary>
    public partial class ImportCSV_View : Window
    {
        /// <summary>
        /// Rows per preview page, used by ShowPage, Next and the edit handler's index arithmetic.
        /// </summary>
        private static int PageSize = 10;
        private List<DataRow> pageRows;
        /// <summary>
        /// Zero-based index of the page currently shown; only ShowPage sets it.
        /// </summary>
        private int currectPageNumber = 0;
        private DataTable emptyDataTable;
        private ImportCSV_VM importCSV_VM;

        public ImportCSV_View(DataTable dt, List<string> fields, bool crsAssigned)
        {
            InitializeComponent();

            importCSV_VM = new ImportCSV_VM(dt, fields, crsAssigned);

            // The full table, also the grid's DataContext, from which Next and Previous read the
            // table to page through.
            emptyDataTable = dt;
            this.DataPreview.DataContext = this.emptyDataTable;

            this.NextButton.VerticalAlignment = VerticalAlignment.Top;
            this.PreviousButton.VerticalAlignment = VerticalAlignment.Top;

            ShowPage(emptyDataTable, 0);

            this.DataContext = importCSV_VM;

            // Only when the view model has no CSV fields does its SaveFields event close this
            // window.
            if (importCSV_VM.CsvFields == null)
            {
                importCSV_VM.SaveFields += () => this.Close();
            }

        }

        /// <summary>
        /// Import stays enabled only when neither number box has a validation error.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.ImportButton.IsEnabled = true;

            if (Validation.GetHasError(this.EndNumberTextBox))
            {
                this.ImportButton.IsEnabled = false;
            }

            if (Validation.GetHasError(this.NumberTextBox))
            {
                this.ImportButton.IsEnabled = false;
            }
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Block_Checked(object sender, RoutedEventArgs e)
        {
            // Pushes the boxes' current text into their sources so validation runs again before
            // the error checks below.
            BindingExpression binding = this.NumberTextBox.GetBindingExpression(TextBox.TextProperty);
            binding?.UpdateSource();

            binding = this.EndNumberTextBox.GetBindingExpression(TextBox.TextProperty);
            binding?.UpdateSource();

            this.ImportButton.IsEnabled = true;
            if (Validation.GetHasError(this.EndNumberTextBox))
            {
                this.ImportButton.IsEnabled = false;
            }

            if (Validation.GetHasError(this.NumberTextBox))
            {
                this.ImportButton.IsEnabled = false;
            }
        }

        private void Block_UnChecked(object sender, RoutedEventArgs e)
        {
            // Reloads the boxes from their sources, dropping any text not yet pushed, then
            // rechecks errors.
            BindingExpression binding = this.NumberTextBox.GetBindingExpression(TextBox.TextProperty);
            binding?.UpdateTarget();

            binding = this.EndNumberTextBox.GetBindingExpression(TextBox.TextProperty);
            binding?.UpdateTarget();

            this.ImportButton.IsEnabled = true;
            if (Validation.GetHasError(this.EndNumberTextBox))
            {
                this.ImportButton.IsEnabled = false;
            }

            if (Validation.GetHasError(this.NumberTextBox))
            {
                this.ImportButton.IsEnabled = false;
            }
        }

        private void ShowPage(DataTable dt, int page)
        {
            currectPageNumber = page;

            // Example: page 2 of a 25-row table gives start 20 and end min(30, 25) = 25, so five
            // rows.
            int startIndex = page * PageSize;
            int endIndex = Math.Min(startIndex + PageSize, dt.Rows.Count);

            pageRows = new List<DataRow>();
            for (int i = startIndex; i < endIndex; i += 1)
            {
                pageRows.Add(dt.Rows[i]);
            }

            // Clone copies only the schema, and adding ItemArray creates new rows, so the grid
            // edits copies rather than dt's rows.
            DataTable pageTable = dt.Clone();
            foreach (DataRow r in pageRows)
            {
                pageTable.Rows.Add(r.ItemArray);
            }

            this.DataPreview.ItemsSource = pageTable.DefaultView;
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            // Advances only if the next page has a first row: on page 1 of 25 rows, 20 < 25 allows
            // page 2; on page 2, 30 < 25 stops.
            if ((currectPageNumber + 1) * PageSize < emptyDataTable.Rows.Count)
            {
                ShowPage(this.DataPreview.DataContext as DataTable, currectPageNumber + 1);
            }
        }

        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            if (currectPageNumber > 0)
            {
                ShowPage(this.DataPreview.DataContext as DataTable, currectPageNumber - 1);
            }
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                DataGrid grid = (DataGrid)sender;
                // Maps the row's position within the page to its position in the full table, e.g.
                // page 2, row 3 gives 23.
                int EditedRowIndex = currectPageNumber * PageSize + e.Row.GetIndex();


                DataRowView dataRowView = (DataRowView)grid.SelectedItem;

                if (grid.CurrentColumn != null)
                {
                    if (dataRowView != null)
                    {
                        // The header text is used as the column name, so headers must match the
                        // DataTable's column names.
                        string Column = grid.CurrentColumn.Header.ToString();
                        string NewValue = ((TextBox)(e.EditingElement)).Text;
                        dataRowView.Row.SetField(Column, NewValue);

                        // The page table holds copies, so the edit is also written into the view
                        // model's table at the absolute index.
                        DataRow dataRow = this.importCSV_VM.CSVTable.Rows[EditedRowIndex];
                        dataRow.SetField(Column, NewValue);
                    }
                }
            }
        }
    }
}
