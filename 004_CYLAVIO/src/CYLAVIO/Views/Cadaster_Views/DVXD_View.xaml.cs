/*
 * Code-behind for a WPF dialog that sets up how a lot is split on a left and a right side, and
 * previews the result in the active drawing. The constructor fills every caption from the string
 * table, builds a SubdivisionModel from the three polylines and the point, and makes it the
 * DataContext so the XAML bindings and all handlers share that one model. Two mirrored sets of
 * handlers edit the left and right lists of AreaUnit rows (add, delete, move, reverse, paste,
 * clear) and keep each side's running totals on the model current. The radio and side toggles push
 * their text boxes through validation and enable OkButton only when no checked box has an error.
 * Preview_left asks the model for the split pieces and draws them in model space only while the
 * user looks at them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using CYLAVIO.Models.Cadaster;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.Cadaster_Views
{
    /// <summary>
    /// Interaction logic for DVXD_View.xaml
    /// </summary>
    public partial class DVXD_View : Window
    {
        /// <summary>
        /// Shared state for every handler below; it is created once in the constructor, and the
        /// grids, totals and preview all read or write this instance.
        /// </summary>
        SubdivisionModel ViewModel;
        /// <summary>
        /// The optional title replaces the window caption; the three polylines and the point go
        /// unchanged into the SubdivisionModel.
        /// </summary>
        public DVXD_View(SP_Polyline right, SP_Polyline left, SP_Polyline ppl, Point3d p, string title = "Lot SubDivision")
        {
            InitializeComponent();
            this.Title = title;

            // Each caption is read from the string table by id and passed through
            // SlotHolder076.FormatValue before it is shown, so the text does not come from the
            // XAML.
            LeftPlotsLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67336));
            LeftAreaLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67353));
            LeftListLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67370));
            LeftPlotsUnitLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67387));
            LeftAreaUnitLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67404));
            LeftListUnitLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67421));
            RightPlotsUnitLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67438));
            RightAreaUnitLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67455));
            RightListUnitLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67472));
            LeftSummaryLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67489));
            LeftSummaryValueLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67508));
            RightAreaSummaryLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67527));
            RightListSummaryLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67546));
            LeftPlotsRadio.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67565));
            LeftAreaRadio.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67580));
            LeftListRadio.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67595));
            RightPlotsRadio.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67610));
            RightAreaRadio.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67625));
            RightListRadio.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(67640));
            // The left total block and the right list total block use the same string table entry,
            // so both show the same caption.
            LeftTotalBlock.Text = SlotHolder076.FormatValue(StringTable.ReadInternedString(67655));
            RightListTotalBlock.Text = SlotHolder076.FormatValue(StringTable.ReadInternedString(67655));

            // Any inlines defined in the XAML are cleared first, so the header ends up as one
            // extra-bold run holding only the string table text.
            LeftHeaderBlock.Inlines.Clear();
            InlineCollection leftHeader = LeftHeaderBlock.Inlines;
            Run leftRun = new Run(SlotHolder076.FormatValue(StringTable.ReadInternedString(67672)));
            leftRun.FontWeight = FontWeights.ExtraBold;
            leftHeader.Add(leftRun);

            RightHeaderBlock.Inlines.Clear();
            InlineCollection rightHeader = RightHeaderBlock.Inlines;
            Run rightRun = new Run(SlotHolder076.FormatValue(StringTable.ReadInternedString(67689)));
            rightRun.FontWeight = FontWeights.ExtraBold;
            rightHeader.Add(rightRun);

            RightSideBlock.Inlines.Clear();
            InlineCollection rightSide = RightSideBlock.Inlines;
            Run rightSideRun = new Run(SlotHolder076.FormatValue(StringTable.ReadInternedString(67706)));
            rightSideRun.FontWeight = FontWeights.ExtraBold;
            rightSide.Add(rightSideRun);

            OkButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33653));

            // The model must exist before it becomes the DataContext, because the bindings on the
            // text boxes and grids resolve against it as soon as it is set.
            ViewModel = new SubdivisionModel(right, left, ppl, p);
            this.DataContext = ViewModel;

            // A CloseAction the model already supplies is kept; otherwise the window's Close is
            // handed over, so the model can close this dialog itself.
            if (ViewModel.CloseAction == null) ViewModel.CloseAction = new System.Action(Close);
        }

        /// <summary>
        /// Escape closes the window from anywhere in it, because the key is caught in the preview
        /// phase before any focused control handles it.
        /// </summary>
        private void MyWpfWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// OK is enabled again first and then disabled if any of the six text boxes, on either
        /// side, reports a validation error. A single bad box keeps it off.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }
        /// <summary>
        /// Draws the split pieces of whichever sides are chosen into model space, pauses on a
        /// keyword prompt so the user can look at them, then leaves the drawing as it was.
        /// </summary>
        private void Preview_left(object sender, RoutedEventArgs e)
        {
            var ppl = new List<SP_Polyline>();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            // StartUserInteraction hands control from this window to the editor for the duration
            // of the preview, so the user can see and use the drawing view.
            using (EditorUserInteraction interaction = ed.StartUserInteraction(this))
            {
                Console.Out.WriteLine(StringTable.ReadInternedString(24217));
                try
                {
                    // The document is locked because entities are added to it from a window rather
                    // than from a command. The transaction is disposed without Commit, which
                    // aborts it, so the preview polylines are rolled back.
                    using (doc.LockDocument())
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        // Model space is opened for write because the preview polylines are
                        // appended to it.
                        BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        Point3d basePoint = ViewModel.BasePoint;
                        // The base point is flattened to Z = 0 before it goes to the split
                        // methods, e.g. (10, 20, 5) becomes (10, 20, 0).
                        Point3d POPT = new Point3d(basePoint.X, basePoint.Y, 0);

                        // The left pieces are drawn only when IsLeftSide is set; otherwise the
                        // empty list skips the loop.
                        if (ViewModel.IsLeftSide) ppl = ViewModel.SplitLeft(POPT);
                        foreach (SP_Polyline Entry in ppl)
                        {
                            // Each piece becomes a Polyline, is added to model space and
                            // registered with the transaction, and is given color index 1 so it
                            // stands out from the existing geometry.
                            Polyline PLY = Entry.getPolyline(true);
                            btr.AppendEntity(PLY);
                            trans.AddNewlyCreatedDBObject(PLY, true);
                            PLY.ColorIndex = 1;
                        }
                        // The list is reset so the right-side pass cannot redraw left pieces when
                        // IsRightSide is false.
                        ppl = new List<SP_Polyline>();

                        if (ViewModel.IsRightSide) ppl = ViewModel.SplitRight(POPT);
                        foreach (SP_Polyline Entry in ppl)
                        {
                            Polyline PLY = Entry.getPolyline(true);
                            btr.AppendEntity(PLY);
                            trans.AddNewlyCreatedDBObject(PLY, true);
                            PLY.ColorIndex = 1;
                        }
                        // The regen shows the new polylines before the keyword prompt blocks. The
                        // prompt's only job is to wait until the user answers it.
                        ed.Regen();
                        var pko = new PromptKeywordOptions(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(36603)));
                        ed.GetKeywords(pko);
                    }
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                interaction.End();
            }
            // This second regen runs after the transaction has been disposed, so the view is
            // redrawn without the preview polylines.
            ed.Regen();
        }
        private void AddRow_Click(object sender, RoutedEventArgs e)
        {
            // A new left row starts at one tenth of the left total area, e.g. a total of 1200
            // gives a row of 120. The row is added straight to LP_Plots, while the other left
            // handlers go through LeftGrid.DataContext.
            ViewModel.LP_Plots.Add(new AreaUnit(ViewModel.LeftTotalArea / 10));
        }

        private void DeleteRow_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no row is selected; otherwise the selected row is removed from
            // the grid's bound collection.
            AreaUnit AreaUnit = LeftGrid.SelectedItem as AreaUnit;
            if (AreaUnit == null) return;
            ObservableCollection<AreaUnit> dataContext = LeftGrid.DataContext as ObservableCollection<AreaUnit>;
            var v = dataContext.Remove(AreaUnit);
        }

        private void ReverseList_Click(object sender, RoutedEventArgs e)
        {
            var Data = LeftGrid.DataContext as ObservableCollection<AreaUnit>;
            // Reverses the list in place. Each pass moves the current last item to position I,
            // e.g. [a,b,c] becomes [c,a,b] and then [c,b,a], and the last pass leaves it as it is.
            for (int I = 0; I < Data.Count; I++) Data.Move(Data.Count - 1, I);
        }
        private void MoveUp_Click(object sender, RoutedEventArgs e)
        {
            AreaUnit AreaUnit = LeftGrid.SelectedItem as AreaUnit;
            if (AreaUnit == null) return;


            var dataContext = LeftGrid.DataContext as ObservableCollection<AreaUnit>;
            int currentIndex = dataContext.IndexOf(AreaUnit);
            // The first row has no row above it, so index 0 is left where it is.
            if (currentIndex > 0) dataContext.Move(currentIndex, currentIndex - 1);
        }
        private void MoveDown_Click(object sender, RoutedEventArgs e)
        {
            AreaUnit AreaUnit = LeftGrid.SelectedItem as AreaUnit;
            if (AreaUnit == null) return;

            var dataContext = LeftGrid.DataContext as ObservableCollection<AreaUnit>;
            int currentIndex = dataContext.IndexOf(AreaUnit);
            // The last row is left where it is, because there is no row below it.
            if (currentIndex < dataContext.Count - 1) dataContext.Move(currentIndex, currentIndex + 1);
        }

        /// <summary>
        /// Adds one left row for each clipboard cell that parses as a number, appended after the
        /// existing rows.
        /// </summary>
        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            string clipboard = Clipboard.GetText();
            // The clipboard text goes through a regex replacement from the string table before it
            // is split. Rows are then split at '\r' and cells at '\n'.
            var Regx = new Regex(StringTable.ReadInternedString(66568));
            string GridText = Regx.Replace(clipboard, StringTable.ReadInternedString(23821));
            var Rows = GridText.Split('\r');
            // The cell count of the first row limits how many cells are read from each later row,
            // even when a later row has more cells.
            var Columns = Rows[0].Split('\n');
            var dt = LeftGrid.DataContext as ObservableCollection<AreaUnit>;
            for (var rowIndex = 0; rowIndex < Rows.Length; rowIndex++)
            {
                var Cells = Rows[rowIndex].Split('\n');
                for (var ColIndex = 0; ColIndex < Columns.Length && ColIndex < Cells.Length; ColIndex++)
                {
                    // The Area property is found by reflection. Each cell is converted to that
                    // property's type, turned back into text and parsed as a double.
                    PropertyInfo property = typeof(AreaUnit).GetProperty("Area");
                    if (property != null)
                    {
                        // The starting value is always overwritten by TryParse, so it never
                        // reaches a row; a cell that does not parse adds no row.
                        var Val = 99.9;
                        try
                        {
                            bool Strue = Double.TryParse(Convert.ChangeType(Cells[ColIndex], property.PropertyType).ToString(), out Val);
                            if (Strue)
                            {
                                var Newrow = new AreaUnit();
                                property.SetValue(Newrow, Val);
                                dt.Add(Newrow);
                            }
                        }
                        catch (Exception)
                        { continue; }
                    }
                }
            }
        }

        private void ClearAll_Click(object sender, RoutedEventArgs e)
        {
            var Data = LeftGrid.DataContext as ObservableCollection<AreaUnit>;
            // Clearing the bound collection removes all of its rows at once.
            Data.Clear();
        }

        /// <summary>
        /// Loading, unloading and cell edit all recompute both totals so the summary stays in step
        /// with adds, deletes and edits. CellEditEnding fires before the edited value is committed,
        /// so there the sums are deferred until the commit has run.
        /// </summary>
        private void DataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // LT_Area_T holds the sum of all left rows and LT_Area_R holds what is left of
            // LeftTotalArea. With a total of 1000 and rows of 300 and 250, these are 550 and 450.
            ViewModel.LT_Area_T = ViewModel.LP_Plots.Sum(A => A.Area);

            ViewModel.LT_Area_R =
                ViewModel.LeftTotalArea - ViewModel.LP_Plots.Sum(A => A.Area);
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The same two sums are recomputed as each row loads, so the totals also match the
            // list when the grid first fills and after rows are added.
            ViewModel.LT_Area_T = ViewModel.LP_Plots.Sum(A => A.Area);

            ViewModel.LT_Area_R =
                ViewModel.LeftTotalArea - ViewModel.LP_Plots.Sum(A => A.Area);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // BeginInvoke queues the sums on the dispatcher, so they run after this handler
            // returns.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.LT_Area_T = ViewModel.LP_Plots.Sum(A => A.Area);

                ViewModel.LT_Area_R =
                    ViewModel.LeftTotalArea - ViewModel.LP_Plots.Sum(A => A.Area);
            }));
        }

        private void rAddRow_Click(object sender, RoutedEventArgs e)
        {
            // A new right row starts at one tenth of RightTotalArea and is added straight to
            // LS_Plots.
            ViewModel.LS_Plots.Add(new AreaUnit(ViewModel.RightTotalArea / 10));
        }

        private void rDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            // With no selection this does nothing; otherwise the selected row leaves the right
            // grid's bound collection.
            AreaUnit AreaUnit = RightGrid.SelectedItem as AreaUnit;
            if (AreaUnit == null) return;
            ObservableCollection<AreaUnit> dataContext = RightGrid.DataContext as ObservableCollection<AreaUnit>;
            var v = dataContext.Remove(AreaUnit);
        }
        private void rReverseList_Click(object sender, RoutedEventArgs e)
        {
            var Data = RightGrid.DataContext as ObservableCollection<AreaUnit>;
            // Same in-place reversal as the left list: the last item is moved to positions 0, 1, 2
            // and so on in turn.
            for (int I = 0; I < Data.Count; I++) Data.Move(Data.Count - 1, I);
        }
        private void rMoveUp_Click(object sender, RoutedEventArgs e)
        {
            AreaUnit AreaUnit = RightGrid.SelectedItem as AreaUnit;
            if (AreaUnit == null) return;

            var dataContext = RightGrid.DataContext as ObservableCollection<AreaUnit>;
            int currentIndex = dataContext.IndexOf(AreaUnit);
            // The top row stays where it is; any other selected row swaps with the row above it.
            if (currentIndex > 0) dataContext.Move(currentIndex, currentIndex - 1);
        }
        private void rMoveDown_Click(object sender, RoutedEventArgs e)
        {
            AreaUnit AreaUnit = RightGrid.SelectedItem as AreaUnit;
            if (AreaUnit == null) return;

            var dataContext = RightGrid.DataContext as ObservableCollection<AreaUnit>;
            int currentIndex = dataContext.IndexOf(AreaUnit);
            // The bottom row stays where it is; any other selected row swaps with the row below
            // it.
            if (currentIndex < dataContext.Count - 1)
                dataContext.Move(currentIndex, currentIndex + 1);
        }

        /// <summary>
        /// Mirror of the left paste. Each numeric clipboard cell, split the same way, adds one row
        /// to the right grid's collection.
        /// </summary>
        private void rPaste_Click(object sender, RoutedEventArgs e)
        {
            string clipboard = Clipboard.GetText();
            var Regx = new Regex(StringTable.ReadInternedString(66568));
            string GridText = Regx.Replace(clipboard, StringTable.ReadInternedString(23821));
            var Rows = GridText.Split('\r');
            // As on the left, the first row's cell count limits how many cells are read from each
            // later row.
            var Columns = Rows[0].Split('\n');
            var dt = RightGrid.DataContext as ObservableCollection<AreaUnit>;
            for (var rowIndex = 0; rowIndex < Rows.Length; rowIndex++)
            {
                var Cells = Rows[rowIndex].Split('\n');
                for (var ColIndex = 0; ColIndex < Columns.Length && ColIndex < Cells.Length; ColIndex++)
                {
                    PropertyInfo property = typeof(AreaUnit).GetProperty("Area");
                    if (property != null)
                    {
                        // Declared explicitly as double here; TryParse overwrites it before any
                        // row could use it.
                        double Val = 99.9;
                        try
                        {
                            // A cell that fails to parse adds nothing, and one that
                            // Convert.ChangeType cannot convert throws and is skipped.
                            bool Strue = Double.TryParse(Convert.ChangeType(Cells[ColIndex], property.PropertyType).ToString(), out Val);
                            if (Strue)
                            {
                                var Newrow = new AreaUnit();
                                property.SetValue(Newrow, Val);
                                dt.Add(Newrow);
                            }
                        }
                        catch (Exception)
                        { continue; }
                    }
                }
            }
        }

        private void rClearAll_Click(object sender, RoutedEventArgs e)
        {
            var Data = RightGrid.DataContext as ObservableCollection<AreaUnit>;
            // Empties the right list in one step.
            Data.Clear();
        }

        private void rDataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // On the right the names are the other way round from the left: RT_Area_R holds the
            // sum of the rows and RT_Area_T holds RightTotalArea minus that sum. With a total of
            // 800 and rows of 500 and 100, they are 600 and 200.
            ViewModel.RT_Area_R = ViewModel.LS_Plots.Sum(A => A.Area);

            ViewModel.RT_Area_T = ViewModel.RightTotalArea - ViewModel.LS_Plots.Sum(A => A.Area);
        }

        private void rDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Recomputed on each row load, so the right totals stay in step with adds and with the
            // first fill of the grid.
            ViewModel.RT_Area_R = ViewModel.LS_Plots.Sum(A => A.Area);

            ViewModel.RT_Area_T = ViewModel.RightTotalArea - ViewModel.LS_Plots.Sum(A => A.Area);
        }

        private void rDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Queued on the dispatcher like the left handler, so the sum runs after this handler
            // returns.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.RT_Area_R = ViewModel.LS_Plots.Sum(A => A.Area);

                ViewModel.RT_Area_T = ViewModel.RightTotalArea - ViewModel.LS_Plots.Sum(A => A.Area);
            }));
        }

        // Left

        private void Left_Plots_Checked(object sender, RoutedEventArgs e)
        {
            // UpdateSource pushes the box's current text to the model again, which re-runs its
            // validation so GetHasError reflects the newly chosen mode.
            BindingExpression be = LeftPlotsTextBox.GetBindingExpression(TextBox.TextProperty);
            be?.UpdateSource();

            // Only the three left boxes are checked here, so an error on a right box does not turn
            // OK off from this handler.
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Left_Plots_UnChecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the plots option also re-validates the left area box, because its
            // validity can change when plots is no longer chosen.
            BindingExpression be = LeftPlotsTextBox.GetBindingExpression(TextBox.TextProperty);
            be?.UpdateSource();
            be = LeftAreaTextBox.GetBindingExpression(TextBox.TextProperty);
            be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Left_Area_Checked(object sender, RoutedEventArgs e)
        {
            // The area box is revalidated for the new choice; then OK is enabled only if none of
            // the three left boxes has an error.
            BindingExpression be = LeftAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();

            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Left_Area_UnChecked(object sender, RoutedEventArgs e)
        {
            // Only the area box itself is revalidated on uncheck before the same three-box error
            // check.
            BindingExpression be = LeftAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Left_List_Checked(object sender, RoutedEventArgs e)
        {
            // The list box is revalidated when the list option is chosen, so OK is gated by the
            // current choice.
            BindingExpression be = LeftListTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();

            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Left_List_UnChecked(object sender, RoutedEventArgs e)
        {
            // Leaving the list option revalidates both the list box and the area box before the
            // three left boxes are checked.
            BindingExpression be = LeftListTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = LeftAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
        }

        // Right
        private void Right_Plots_Checked(object sender, RoutedEventArgs e)
        {
            // The right-side handlers mirror the left ones and check only the three right boxes
            // when they decide on OK.
            BindingExpression be = RightPlotsTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Right_Plots_UnChecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the right plots option also revalidates the right area box, as on the
            // left.
            BindingExpression be = RightPlotsTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = RightAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Right_Area_Checked(object sender, RoutedEventArgs e)
        {
            // The right area box is revalidated, then OK is enabled only while all three right
            // boxes are free of errors.
            BindingExpression be = RightAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Right_Area_UnChecked(object sender, RoutedEventArgs e)
        {
            // Only the right area box is revalidated before the error check.
            BindingExpression be = RightAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }
        private void Right_List_Checked(object sender, RoutedEventArgs e)
        {
            // Choosing the right list option revalidates the list box before OK is reconsidered.
            BindingExpression be = RightListTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }

        private void Right_List_UnChecked(object sender, RoutedEventArgs e)
        {
            // Leaving the right list option revalidates the list and area boxes together.
            BindingExpression be = RightListTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = RightAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Switching the whole right side on revalidates all three right boxes, since their rules
        /// may depend on whether the side is active.
        /// </summary>
        private void RightSide_Checked(object sender, RoutedEventArgs e)
        {
            BindingExpression be = RightListTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = RightAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = RightPlotsTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }

        private void RightSide_UnChecked(object sender, RoutedEventArgs e)
        {
            // Switching the right side off revalidates all three boxes again, so errors from the
            // active side do not keep OK disabled.
            BindingExpression be = RightListTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = RightAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = RightPlotsTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(RightPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(RightListTextBox))
                OkButton.IsEnabled = false;
        }

        private void LeftSide_Checked(object sender, RoutedEventArgs e)
        {
            // Turning the left side on revalidates every left box before OK is decided from their
            // error state.
            BindingExpression be = LeftListTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = LeftAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = LeftPlotsTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
        }
        private void LeftSide_UnChecked(object sender, RoutedEventArgs e)
        {
            // Turning the left side off revalidates all three left boxes, so OK reflects the rules
            // for an inactive side.
            BindingExpression be = LeftListTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = LeftAreaTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            be = LeftPlotsTextBox.GetBindingExpression(TextBox.TextProperty); be?.UpdateSource();
            OkButton.IsEnabled = true;
            if (Validation.GetHasError(LeftPlotsTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftAreaTextBox))
                OkButton.IsEnabled = false;
            if (Validation.GetHasError(LeftListTextBox))
                OkButton.IsEnabled = false;
        }
    }
}
