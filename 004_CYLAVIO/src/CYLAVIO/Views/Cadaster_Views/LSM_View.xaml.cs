/*
 * Shows the parcels held by an LSM_VM in a WPF DataGrid, fifty rows at a time, and links grid
 * actions to objects in the active drawing. The constructor localizes the panel labels, builds the
 * first page and then makes the view model the DataContext. Paging runs updateDataGrid to copy a
 * slice of vm.definedParcelCol into filteredParcelData, and then refreshes the page label and
 * buttons. Most paging paths also repaint rows with duplicate names when the toggle is checked.
 * Grid selection, cell edits and the button handlers pass each LOT's objId to drawing helpers, and
 * several of them finish with PolylineCutter.Reset.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.ViewModels.Cadaster_VMs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.Cadaster_Views
{
    /// <summary>
    /// Interaction logic for LSM_View.xaml
    /// </summary>
    public partial class LSM_View : UserControl
    {
        public LSM_VM vm;
        private static int PageSize;
        /// <summary>
        /// Number of rows on one page. The slicing, page counts, row headers and CheckPage all
        /// divide or multiply by this value.
        /// </summary>
        private const int PAGE_SIZE = 50;
        /// <summary>
        /// Holds the rows of the current page and is the grid's ItemsSource. Paging clears and
        /// refills this same instance, so the grid sees each change through its collection
        /// notifications.
        /// </summary>
        private ObservableCollection<LOT> filteredParcelData;

        public LSM_View()
        {
            InitializeComponent();
            HeaderLabel.Content = Properties.Resources.Header_Label;

            // Each of the seven panels is expected to hold two TextBlocks as its first children.
            // The as-casts give null if one of them is a different control, and setting Text would
            // then throw.
            var label1 = LotPanel.Children[0] as TextBlock;
            var label2 = LotPanel.Children[1] as TextBlock;
            label1.Text = Properties.Resources.Create_Label;
            label2.Text = Properties.Resources.Create_Label2;

            var label3 = OwnerPanel.Children[0] as TextBlock;
            var label4 = OwnerPanel.Children[1] as TextBlock;
            label3.Text = Properties.Resources.Define_Label;
            label4.Text = Properties.Resources.Define_Label2;

            var label5 = AreaPanel.Children[0] as TextBlock;
            var label6 = AreaPanel.Children[1] as TextBlock;
            label5.Text = Properties.Resources.Focus_Label;
            label6.Text = Properties.Resources.Focus_Label2;

            var label7 = ValuePanel.Children[0] as TextBlock;
            var label8 = ValuePanel.Children[1] as TextBlock;
            label7.Text = Properties.Resources.Label_Label;
            label8.Text = Properties.Resources.Label_Label2;

            var label9 = StatusPanel.Children[0] as TextBlock;
            var label10 = StatusPanel.Children[1] as TextBlock;
            label9.Text = Properties.Resources.Duplicate_Label;
            label10.Text = Properties.Resources.Duplicate_Label2;

            var label11 = ZonePanel.Children[0] as TextBlock;
            var label12 = ZonePanel.Children[1] as TextBlock;
            label11.Text = Properties.Resources.Settings_Label;
            label12.Text = Properties.Resources.Settings_Label2;

            var label13 = TaxPanel.Children[0] as TextBlock;
            var label14 = TaxPanel.Children[1] as TextBlock;
            label13.Text = Properties.Resources.Refresh_Label;
            label14.Text = Properties.Resources.Refresh_Label2;

            filteredParcelData = new ObservableCollection<LOT>();

            Document doc = Application.DocumentManager.MdiActiveDocument;
            (Projection projection, UnitLANNODEX unitLANNODEX) = Utilities.SD.ProjectionData(doc);
            // The unit from the drawing's projection data is added to the second column's header,
            // so areas are labelled in the drawing's unit.
            ParcelGrid.Columns[1].Header = "Plantable Areas (" + unitLANNODEX + ")";

            ParcelGrid.ItemsSource = null;
            ParcelGrid.SelectionChanged += DataGrid_SelectionChanged;
            ParcelGrid.Loaded += DataGrid_Loaded;
            vm = new LSM_VM();
            // The first page has to be filled before the source is bound and the counter reads
            // vm.definedParcelCol.Count. This is why the view model is created before these calls.
            updateDataGrid(1);
            UpdateDataGridSource();
            UpdateItemCounterUI();

            DataContext = vm;
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Row headers can only be numbered once the grid has generated row containers, so
            // numbering waits for Loaded rather than running in the constructor.
            UpdateDgRowIndex(currentPage);
        }
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            if (ParcelGrid.SelectedItem != null)
            {
                // A single selected parcel becomes the drawing's implied selection. The view is
                // then zoomed to it with a factor of 1.5 and the object is highlighted.
                LOT selectedParcel = (LOT)ParcelGrid.SelectedItem;
                ObjectId selectedObjId = selectedParcel.objId;

                ObjectId[] selectedObjIds = new ObjectId[1];
                selectedObjIds[0] = selectedObjId;
                try
                {
                    doc.Editor.SetImpliedSelection(selectedObjIds);

                    UTL.ZoomToObject(selectedObjId, 1.5);
                    UTL.HighlightObject(selectedObjId);
                }

                catch (Teigha.Runtime.Exception)
                {
                    // A Teigha exception from selecting, zooming or highlighting is swallowed
                    // here, and PolylineCutter.Reset runs in its place.
                    PolylineCutter.Reset();
                }

            }
        }
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Only committed edits are applied. A cancelled edit leaves the drawing untouched.
            if (e.EditAction == DataGridEditAction.Commit)
            {
                // Get the edited TextBox
                var newValueAsString = e.EditingElement as TextBox; // TextBox for the Label column

                string newValue1;
                // An empty or missing entry is replaced by the fixed placeholder text. It is also
                // written back into the editing TextBox so that the cell commits the same value
                // that the drawing receives.
                if (newValueAsString?.Text != null && !newValueAsString.Text.Equals(""))
                {
                    newValue1 = newValueAsString.Text;
                }
                else
                {
                    newValue1 = "SOMETHING FISHY IS GOING ON";
                }
                string? newValue = newValue1;
                ((TextBox)e.EditingElement).Text = newValue;


                // Get the edited item (LOT object)
                var editedItem = e.Row.Item as LOT;
                string editedColumnHeader = e.Column.Header.ToString();

                ObjectId objId = editedItem.objId;

                // A LOT with a null objId has nothing in the drawing to update, so only the reset
                // runs.
                if (objId.IsNull)
                {
                    PolylineCutter.Reset();
                }
                else
                {
                    // The new text is written to the object's xdata under the lot's own appName
                    // and also into its MText contents.
                    UTL.UpdateXdataValueByAppName(objId, newValue, editedItem.appName);
                    UTL.ChangeMtextContents(objId, newValue);
                    PolylineCutter.Reset();
                }
            }
        }

        /// <summary>
        /// One-based page number. It is read by UpdateItemCounterUI for the label and by the paging
        /// handlers.
        /// </summary>
        public int currentPage { get; set; } = 1;

        public void refreshView()
        {
            // Clear the existing paginated list
            filteredParcelData.Clear();
            vm.updateMeasures();

            // Calculate total pages
            int totalPages = (int)Math.Ceiling((double)vm.definedParcelCol.Count / PAGE_SIZE);
            // A refresh always returns to the first page.
            currentPage = 1;

            // Update the dataGrid source with paginated collection
            updateDataGrid(currentPage);

            // Update the item source of the dataGrid
            UpdateDataGridSource();

            // Update the item counter UI
            UpdateItemCounterUI();
            // Duplicate colouring is tied to row containers, so it is recomputed after every page
            // change. If the toggle is off, every realized row is reset to white.
            var toggleState = HighlightDuplicatesToggle.IsChecked;

            if (toggleState == true)
            {
                vm.RefreshTotalMeasures(defaultDataGridRowBackground1());
            }
            else
            {
                defaultDataGridRowBackground();
            }
        }
        /// <summary>
        /// Copies one page of vm.definedParcelCol into filteredParcelData. With 120 items, page 3
        /// gives startIndex 100 and endIndex min(150, 120) = 120, so items 100 to 119 are shown.
        /// </summary>
        private void updateDataGrid(int pageIndex = 1)
        {
            // Calculate the start index of the current page
            int startIndex = (pageIndex - 1) * PAGE_SIZE;

            // Calculate the end index of the current page
            int endIndex = Math.Min(startIndex + PAGE_SIZE, vm.definedParcelCol.Count);

            // When startIndex is not below endIndex, nothing is cleared or added. For example,
            // page 4 of 120 items gives startIndex 150 and endIndex 120, so the previous page's
            // rows remain.
            if (startIndex >= 0 && startIndex < endIndex && endIndex <= vm.definedParcelCol.Count)
            {
                // Clear the existing paginated items
                filteredParcelData.Clear();

                // Update filteredParcelData with the paginated items
                for (int i = startIndex; i < endIndex; i++)
                {
                    // Num receives the zero-based index in the full collection, not the position
                    // on the page. On page 3 the first row gets 100.
                    vm.definedParcelCol[i].Num = i;
                    filteredParcelData.Add(vm.definedParcelCol[i]);
                }
            }
        }
        // Define the click event handlers for the pagination buttons
        private void NextPage_Click(object sender, RoutedEventArgs e)
        {
            // Load the next page of data
            currentPage += 1;

            // currentPage has no upper bound here. The page shown past the last page depends on
            // updateDataGrid's guard.
            updateDataGrid(currentPage);

            // Update the dataGrid source with paginated collection
            UpdateDataGridSource();

            // Row headers are renumbered so that they continue from the previous page. On page 2
            // they start at 51.
            UpdateDgRowIndex(currentPage);

            // Update the item counter UI
            UpdateItemCounterUI();
            // With 120 items this gives ceil(2.4) = 3 pages. Next stays enabled on pages 1 and 2
            // and is disabled on page 3. This check runs after UpdateItemCounterUI, so it
            // overrides the enabling done there.
            int totalPages = (int)Math.Ceiling((double)vm.definedParcelCol.Count / PAGE_SIZE);

            // Enable/disable pagination buttons based on the current page
            if (currentPage <= totalPages - 1)
                NextPageButton.IsEnabled = true;
            else
                NextPageButton.IsEnabled = false;

                
            var toggleState = HighlightDuplicatesToggle.IsChecked;

            if (toggleState == true)
            {
                vm.RefreshTotalMeasures(defaultDataGridRowBackground1());
            }
            else
            {
                defaultDataGridRowBackground();
            }
        }

        private void PreviousPage_Click(object sender, RoutedEventArgs e)
        {
            // Load the previous page of data
            currentPage = Math.Max(1, currentPage - 1);

            updateDataGrid(currentPage);

            // Update the dataGrid source with paginated collection
            UpdateDataGridSource();

            // Update the item counter UI
            UpdateItemCounterUI();
            int totalPages = (int)Math.Ceiling((double)vm.definedParcelCol.Count / PAGE_SIZE);

            // Enable/disable pagination buttons based on the current page
            if (currentPage > 0)
                NextPageButton.IsEnabled = true;
            else
                NextPageButton.IsEnabled = false;

            var toggleState = HighlightDuplicatesToggle.IsChecked;

            if (toggleState == true)
            {
                vm.RefreshTotalMeasures(defaultDataGridRowBackground1());
            }
            else
            {
                defaultDataGridRowBackground();
            }

        }
        private void UpdateDataGridSource()
        {
            // Set the ItemsSource of the dataGrid to the paginated collection
            ParcelGrid.ItemsSource = filteredParcelData;
        }

        private void UpdateItemCounterUI()
        {
            // Calculate total number of pages
            int totalPages = (int)Math.Ceiling((double)vm.definedParcelCol.Count / PAGE_SIZE);

            // With no items, the label and both buttons are hidden. The other branches decide
            // visibility and enabled state from the page count.
            if (totalPages == 0)
            {
                PageInfoLabel.Visibility = Visibility.Hidden;
                NextPageButton.Visibility = Visibility.Hidden;
                PreviousPageButton.Visibility = Visibility.Hidden;
            }
            else if (totalPages == 1)
            {
                PageInfoLabel.Visibility = Visibility.Visible;
                PageInfoLabel.Content = string.Format("Page {0} of {1}", currentPage, totalPages);

                // With a single page, both buttons are disabled but their visibility is left as it
                // was.
                NextPageButton.IsEnabled = true == false;
                PreviousPageButton.IsEnabled = true == false;
            }
            else
            {
                PageInfoLabel.Visibility = Visibility.Visible;
                PageInfoLabel.Content = string.Format("Page {0} of {1}", currentPage, totalPages);
                NextPageButton.Visibility = Visibility.Visible;
                PreviousPageButton.Visibility = Visibility.Visible;

                NextPageButton.IsEnabled = true;
                PreviousPageButton.IsEnabled = true;
            }

            // No previous page on the first page
            if (currentPage == 1)
            {
                // Runs after the branches above, so page 1 never allows going back, even when
                // there are several pages.
                PreviousPageButton.IsEnabled = true == false;
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Get the selected item(s) from the dataGrid
            var selectedItems = ParcelGrid.SelectedItems;

            // Collection view of the dataGrid
            var itemsView = ParcelGrid.ItemsSource as ObservableCollection<LOT>;

            // Delete the drawing object of every selected parcel
            foreach (var selectedItem in selectedItems)
            {
                // Entries that are not LOT objects are skipped, such as the grid's new-item
                // placeholder.
                if (selectedItem is not LOT selectedLot) continue;

                // Retrieve the ObjectId from the selected item
                var lotObjId = selectedLot.objId;

                // Only the drawing object is deleted here. The grid's collections are not edited
                // in this handler.
                UTL.DeleteObject(lotObjId);
            }

            // Refresh after removing items
            PolylineCutter.Reset();
        }
        private void UnParcel_Click(object sender, RoutedEventArgs e)
        {
            // Get the selected item(s) from the dataGrid
            var selectedItems = ParcelGrid.SelectedItems;

            // Collection view of the dataGrid
            var itemsView = ParcelGrid.ItemsSource as ObservableCollection<LOT>;

            // Unparcel every selected parcel
            foreach (var selectedItem in selectedItems)
            {
                if (selectedItem is not LOT selectedLot) continue;

                // Retrieve the ObjectId from the selected item
                var lotObjId = selectedLot.objId;

                // Each selected lot's objId is passed to UTL.Unparcel. As in Delete_Click, the
                // grid collections are left as they are.
                UTL.Unparcel(lotObjId);
            }

            // Refresh after removing items
            PolylineCutter.Reset();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }
        private void DefineParcel_Click(object sender, RoutedEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            var psr = OU.GetSelectionSet("Select Parcels to Define: ");

            // A null selection result means nothing was picked, so the handler stops before
            // anything is changed.
            if (psr == null) return;

            (Projection projection, UnitLANNODEX unitLANNODEX) = Utilities.SD.ProjectionData(doc);
            foreach (SelectedObject selectedObject in psr)
            {
                // Objects that already appear in vm.definedParcelCol, matched by objId, are
                // skipped, so re-selecting a defined parcel does not define it a second time.
                var lot = vm.definedParcelCol.Where(x => x.objId == selectedObject.ObjectId).FirstOrDefault();
                if(lot == null)
                {
                    // New parcels get an "Area " label with the drawing's unit, plus the fixed
                    // placeholder text.
                    UTL.DefineParcel(selectedObject.ObjectId, "Area " + unitLANNODEX, "SOMETHING FISHY IS GOING ON");
                }
            }

            PolylineCutter.Reset();

            // When refreshParcels returns true, duplicate rows are recoloured and the count is
            // passed on, whatever the toggle state is.
            if (vm.refreshParcels())
            {
                vm.RefreshTotalMeasures(defaultDataGridRowBackground1());
            }
        }
        private void HighlightDuplicates_click(object sender, RoutedEventArgs e)
        {
            var toggleState = HighlightDuplicatesToggle.IsChecked;

            if (toggleState == true)
            {
                vm.RefreshTotalMeasures(defaultDataGridRowBackground1());
            }
            else
            {
                defaultDataGridRowBackground();
            }
        }
        private void defaultDataGridRowBackground()
        {
            // Walks the full collection, but ContainerFromItem returns null for rows that are not
            // currently generated. Only realized rows on the current page are painted white.
            foreach (LOT row in vm.definedParcelCol)
            {
                var dataGridRow = ParcelGrid.ItemContainerGenerator.ContainerFromItem(row) as DataGridRow;

                if (dataGridRow != null)
                {
                    dataGridRow.Background = CD.cd.defaultWhiteBrush;
                }
            }
        }
        /// <summary>
        /// Repaints duplicate names and returns how many lots share a name across the whole
        /// collection. For the names A, A, B, C, C, C the result is 5, because the groups A and C
        /// count and B does not.
        /// </summary>
        private int defaultDataGridRowBackground1()
        {
            // Every realized row is reset first, so a row that is no longer a duplicate loses its
            // red.
            defaultDataGridRowBackground();
            var lotsWithDuplicateKeys = vm.definedParcelCol
                .GroupBy(lot => new { lot.Name })
                .Where(group => group.Count() > 1)
                .SelectMany(group => group)
                .ToList();

            // Duplicates are grouped a second time within the current page only. A name that is
            // repeated only on another page leaves this page's row uncoloured, although it still
            // counts in the returned total.
            var pageLotsWithDuplicateKeys = filteredParcelData
                .GroupBy(lot => new { lot.Name })
                .Where(group => group.Count() > 1)
                .SelectMany(group => group)
                .ToList();

            // Forces the grid to generate its row containers, so that ContainerFromItem below can
            // find the rows of a page that was just rebuilt.
            ParcelGrid.UpdateLayout();

            foreach (LOT row in pageLotsWithDuplicateKeys)
            {
                var dataGridRow = ParcelGrid.ItemContainerGenerator.ContainerFromItem(row) as DataGridRow;

                if (dataGridRow != null)
                {
                    dataGridRow.Background = CD.cd.defaulRedBrush;
                }
            }

            return lotsWithDuplicateKeys.Count;
        }

        private void AnnotateParcel_Click(object sender, RoutedEventArgs e)
        {
            // AnnotateAll and Dispatcher run before the selection check, so they run even when no
            // row is selected.
            UTL.AnnotateAll();
            UTL.Dispatcher();

            LOT selectedLot = ParcelGrid.SelectedItem as LOT;

            if (selectedLot == null)
            {
                return;
            }

            // ItemsSource is filteredParcelData, so the view model receives only the current page.
            // The count passed to updateMeasures is therefore at most 50.
            ObservableCollection<LOT> definedParcelCol = ParcelGrid.ItemsSource as ObservableCollection<LOT>;

            ObjectId lotObjId = selectedLot.objId;
            // The lot's Name is written into the object's MText contents.
            UTL.ChangeMtextContents(lotObjId, selectedLot.Name);

            vm.updateCollections(definedParcelCol);
            vm.updateMeasures(definedParcelCol.Count);
        }
        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            var settingsView = new LSM_Settings_View();
            var result = Application.ShowModalWindow(Application.MainWindow.Handle, settingsView);
        }
        private void LabelAll_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation comes first, so answering No leaves every parcel as it was.
            if (System.Windows.Forms.MessageBox.Show("Are you sure to Label all parcels?", "Label All", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No) return;

            UTL.AnnotateAll();

            UTL.Dispatcher();


            ObjectIdCollection objectIds = new ObjectIdCollection();
            // Collects the objIds of every defined parcel, not only those on the current page, so
            // Relabel covers the whole collection.
            foreach (LOT lot in vm.definedParcelCol)
            {
                var lotId = lot.objId;
                objectIds.Add(lot.objId);
            }

            UTL.Relabel(objectIds);
        }
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            PolylineCutter.Reset();
        }

        private void LocateParcel_Click(object sender, RoutedEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            ObjectId selectedObjectId = OU.PickObject("Pick an object to Locate:");

            // A null pick means nothing was chosen, so the grid is left unchanged.
            if (selectedObjectId == ObjectId.Null) return;
            // Find the LOT with the selected ObjectId
            LOT selectedLocate = vm.definedParcelCol.Where(x => x.objId == selectedObjectId).FirstOrDefault();

            // A picked object that is not a defined parcel gives null. CheckPage then returns 1,
            // and the first page is shown with nothing selected.
            int selectedPage = CheckPage(selectedLocate);

            updateDataGrid(selectedPage);
            // currentPage must be set before UpdateItemCounterUI, because the label reads it.
            currentPage = selectedPage;
            UpdateItemCounterUI();
            if (selectedLocate != null)
            {
                // ParcelGrid.Items reflects filteredParcelData, which now holds the target page,
                // so the matching LOT can be found by objId.
                foreach (LOT lot in ParcelGrid.Items)
                {
                    if (lot.objId.Equals(selectedObjectId))
                    {
                        ParcelGrid.SelectedItem = lot;
                        DataGridRow row = (DataGridRow)ParcelGrid.ItemContainerGenerator.ContainerFromItem(lot);

                        if (row != null)
                        {
                            // Both branches select the lot, scroll it into view and stop. This
                            // holds whether or not its row container has been generated yet.
                            ParcelGrid.ScrollIntoView(lot);
                            break;
                        }
                        ParcelGrid.ScrollIntoView(lot);
                        break;
                    }
                }
            }
        }
        private void CreateParcel_Click(object sender, RoutedEventArgs e)
        {
            OU.CreateParcel();
        }

        /// <summary>
        /// Numbers the row headers with absolute positions. On page 3 the first realized row gets
        /// (3 - 1) * 50 + 1 = 101.
        /// </summary>
        private void UpdateDgRowIndex(int pageNumber)
        {
            // Get DataGrid's items
            IEnumerable<object> items = ParcelGrid.ItemsSource as IEnumerable<object>;

            if (items != null)
            {
                int i = 1;

                // Get data grid rows
                foreach (var item in items)
                {
                    DataGridRow row = ParcelGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row != null)
                    {
                        // Rows whose header is already a TextBlock keep that header.
                        if (!(row.Header is TextBlock))
                        {
                            // Update the row index
                            row.Header = (pageNumber - 1) * PAGE_SIZE + i;
                        }

                        // The counter only advances for realized rows, so numbering follows the
                        // rows that currently exist.
                        i++; // Increment the index counter
                    }
                }
            }
        }

        private int CheckPage(LOT selectedObjectId)
        {
            // Finds the lot's position in the full collection and converts it to a one-based page.
            // Index 123 gives 123 / 50 + 1 = 3, and a lot that is not found gives page 1.
            int index = vm.definedParcelCol.IndexOf(selectedObjectId);

            if (index >= 0)
            {
                int targetPage = (index / PAGE_SIZE) + 1;
                return targetPage;
            }
            else
                return 1;
        }
    }
}
