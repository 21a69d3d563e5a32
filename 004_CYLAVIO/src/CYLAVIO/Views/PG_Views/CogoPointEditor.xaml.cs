/*
 * Lets the user edit the COGO points of one point group in a window bound to a
 * CogoPointEditorViewModel, with one grid of all points and one of the selected points. Selection
 * is kept as the IsInSelection flag on each point: grid selection changes and on-screen picks in
 * the CAD drawing set it, then ask the view model to react. Column header context menus record
 * which header was opened so that ModifyValue_Click can bulk-set that field on the flagged points.
 * When the view model asks to close with a positive result, the constructor's callback receives
 * fresh copies of the points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Helpers;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.ViewModels.PG_VMs;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.PG_Views
{
    /// <summary>
    /// Interaction logic for CogoPointEditor.xaml
    /// </summary>
    public partial class CogoPointEditor : Window
    {
        private CogoPointEditorViewModel viewModel;

        /// <summary>
        /// The callback receives true with the edited points, or false with null when the dialog
        /// closes without a positive result.
        /// </summary>
        public CogoPointEditor(List<CogoPoint> originalPoints, PointGroup pg, Action<bool, List<CogoPoint>> callback)
        {
            InitializeComponent();

            viewModel = new CogoPointEditorViewModel(originalPoints, pg);

            viewModel.RequestClose += () => this.Close();

            viewModel.CloseDialogRequested = (result, points) =>
                {
                    if (result)
                    {
                        // Only Code, Northing, Easting, Elevation and Description are copied into
                        // new CogoPoint objects, so the caller gets instances detached from the
                        // grid rows, and the other properties keep their defaults.
                        callback?.Invoke(true, points.Select(p => new CogoPoint
                        {
                            Code = p.Code,
                            Northing = p.Northing,
                            Easting = p.Easting,
                            Elevation = p.Elevation,
                            Description = p.Description
                        }).ToList());
                    }
                    else
                    {
                        callback?.Invoke(false, null);
                    }
                };

            this.DataContext = viewModel;

            this.Title = $"Edit Coordinate Geometry Points for \"{pg.Name}\"";

            if (viewModel?.RequestClose == null)
                viewModel.RequestClose = () => this.Close();
        }

        /// <summary>
        /// Returns the binding path of a bound column, such as "Northing" for a column bound to
        /// Northing; template or unbound columns give null.
        /// </summary>
        private string GetFieldNameFromHeader(System.Windows.Controls.Primitives.DataGridColumnHeader header)
        {
            if (header?.Column is DataGridBoundColumn bound &&
                bound.Binding is Binding b &&
                b.Path is PropertyPath path)
            {
                return path.Path;
            }

            return null;
        }

        // WIndow load event
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is INotifyPropertyChanged inpc)
                inpc.PropertyChanged += DataContext_PropertyChanged;


            // Runs on Loaded because the header elements are looked up in the visual tree, which
            // is not built while the constructor runs.
            SetupContextMenus(AllPointsGrid);
            SetupContextMenus(SelectedPointsGrid);
        }

        private void SetupContextMenus(DataGrid grid)
        {
            foreach (var col in grid.Columns)
            {
                // Attach handler to each column header's context menu
                var headerPresenter = FindVisualChild(grid, col); // see helper below

                if (headerPresenter?.ContextMenu != null)
                {
                    headerPresenter.ContextMenu.Opened += ColumnHeaderMenu_Opened;
                    headerPresenter.ContextMenu.Opened += ColumnHeaderMenu_Opened;
                }
            }
        }

        /// <summary>
        /// Gives null when no header for the column has been realized yet, so that column gets no
        /// menu handler.
        /// </summary>
        private static DataGridColumnHeader FindVisualChild(DataGrid grid, DataGridColumn column)
        {
            return grid.FindVisualChildren<DataGridColumnHeader>().FirstOrDefault(h => h.Column == column);
        }

        // model property values
        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the toggle between the two grids is handled; other property changes are
            // ignored.
            if (e.PropertyName == nameof(viewModel.ShowSelectedPointsOnly))
            {
                var grid = viewModel.ShowSelectedPointsOnly ? SelectedPointsGrid : AllPointsGrid;

                // Queued on the dispatcher so it runs after this notification returns and the
                // bindings have reacted to the switch, before scrolling the chosen grid to the
                // remembered item.
                Dispatcher.InvokeAsync(() =>
                {
                    if (viewModel.SelectedPointColumn != null)
                    {
                        grid.ScrollIntoView(viewModel.SelectedPointColumn);
                        grid.SelectedItem = viewModel.SelectedPointColumn;
                    }
                });
            }
        }

        /// <summary>
        /// Pending cell edits are committed before row edits on both grids, so values still being
        /// typed reach the bound points before ApplyChanges reads them.
        /// </summary>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Commit the current edit (via Apply button)
            bool editCommitted1 = AllPointsGrid.CommitEdit(DataGridEditingUnit.Cell, true);
            bool editCommitted2 = AllPointsGrid.CommitEdit(DataGridEditingUnit.Row, true);

            bool editCommitted3 = SelectedPointsGrid.CommitEdit(DataGridEditingUnit.Cell, true);
            bool editCommitted4 = SelectedPointsGrid.CommitEdit(DataGridEditingUnit.Row, true);

            if (viewModel is CogoPointEditorViewModel vm)
            {
                vm.ApplyChanges(); // Trigger final logic
            }
        }

        private void AllPointsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Added and removed items are mirrored onto each point's IsInSelection, so the flags
            // persist however the grid later filters or redraws its rows.
            if (!(DataContext is CogoPointEditorViewModel vm)) return;

            // Set using UI state, even if empty
            foreach (var point in e.AddedItems.OfType<CogoPoint>())
                point.IsInSelection = true;

            foreach (var point in e.RemovedItems.OfType<CogoPoint>())
                point.IsInSelection = false;


            // Background priority lets the selection change and the flag updates finish before the
            // view model reacts to the new selection.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                vm.HandleAllPointsGridSelectionChanged();
            }), System.Windows.Threading.DispatcherPriority.Background);
        }
        private void SelectedPointsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }


        #region Persistent Grid Selection + Highlight Fence
        private void AllToggle_Checked(object sender, RoutedEventArgs e)
        {
            viewModel.ShowSelectedPointsOnly = false;
        }

        private void SelectedToggle_Checked(object sender, RoutedEventArgs e)
        {
            // The view model is refreshed from the current selection before the selected-points
            // grid is switched in.
            viewModel?.HandleSelectionChanged();
            viewModel.ShowSelectedPointsOnly = true;
        }

        private void PointsDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Number the row header by the actual display row index
            DataGridRow row = e.Row;
            // GetIndex is the row's position in the displayed items, so the first row (index 0) is
            // labelled "1"; recycled rows raise LoadingRow again and are relabelled.
            int fenceIndex = e.Row.GetIndex() + 1; // 1-based index
            row.Header = fenceIndex.ToString();
        }

        private void AllPointsGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Number the row header by the actual display row index
            DataGridRow row = e.Row;
            int fenceIndex = e.Row.GetIndex() + 1; // 1-based index
            row.Header = fenceIndex.ToString();
        }

        private void SelectedPointsGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Number the row header by the actual display row index
            DataGridRow row = e.Row;
            int fenceIndex = e.Row.GetIndex() + 1; // 1-based index
            row.Header = fenceIndex.ToString();
        }
        #endregion


        private void ShowStatistics_Click(object sender, RoutedEventArgs e)
        {
            // Every point in AllPoints is passed, not only the flagged ones.
            var selectedPoints = viewModel.AllPoints.ToList();

            var win = new FieldStatisticsWindow(selectedPoints);

            // An owned window stays above the editor and closes along with it; Show keeps the
            // editor usable meanwhile.
            win.Owner = this;

            win.Show();
        }

        // Allows user to also select points on screen
        private void SelectOnScreen_Click(object sender, RoutedEventArgs e)
        {
            var document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var ed = document.Editor;
            var db = document.Database;

            // Get the current custom PointGroup
            var currentPG = viewModel.SelectedPointGroup;

            // Hands control to the drawing while the user picks; every exit path below calls End
            // so the dialog comes back.
            using var editor = ed.StartUserInteraction(this);

            // The document is locked just long enough to move focus to the drawing.
            using (var docLock = document.LockDocument())
            {
                LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.SetFocus();
            }

            PromptSelectionOptions prso = new PromptSelectionOptions();

            TypedValue[] filterValues = new TypedValue[]
            {
                    new TypedValue((int)DxfCode.Text, "OGCSDATA_CoordinateGeodetic")
            };
            SelectionFilter filter = new SelectionFilter(filterValues);

            // Prompt user to select points
            PromptSelectionResult selResult = ed.GetSelection(filter);
            // A cancelled or failed prompt leaves all selection flags unchanged.
            if (selResult.Status != PromptStatus.OK)
            {
                editor.End();
                return;
            }

            SelectionSet selSet = selResult.Value;

            // Get COGO points
            List<CogoPoint> newPoints = selSet.GetCogoPoints(viewModel.SelectedPointGroup);
            if (newPoints.Count == 0)
            {
                editor.End();
                return;
            }

            // Points are matched by coordinates, not by identity: each of elevation, northing and
            // easting must differ by less than 0.0005, so 100.0003 matches 100.0000 but 100.0006
            // does not. Picks only add flags; unmatched points keep their current state.
            foreach (var existing in viewModel.AllPoints)
            {
                var match = newPoints.FirstOrDefault(p =>                       Math.Abs(p.Elevation - existing.Elevation) < 0.0005 &&
                                                        Math.Abs(p.Northing - existing.Northing) < 0.0005 &&
                                                        Math.Abs(p.Easting - existing.Easting) < 0.0005);
                if (match != null)
                    existing.IsInSelection = true;
            }

            // Highlight new points in editor
            viewModel?.HandleAllPointsGridSelectionChanged();

            // Restore the dialog UI after interaction ends
            editor.End();
        }


        // Get desired property from points in list
        private string GetFieldValue(CogoPoint pt, string fieldName)
        {
            // Numbers use their default ToString formatting, and an unknown field name gives an
            // empty string.
            return fieldName switch
            {
                nameof(CogoPoint.Code) => pt.Code,
                nameof(CogoPoint.Northing) => pt.Northing.ToString(),
                nameof(CogoPoint.Easting) => pt.Easting.ToString(),
                nameof(CogoPoint.Elevation) => pt.Elevation.ToString(),
                nameof(CogoPoint.Description) => pt.Description,
                _ => "",
            };
        }

        private void FilterButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The header whose context menu was opened last; ColumnHeaderMenu_Opened sets it and
        /// ModifyValue_Click reads it.
        /// </summary>
        private DataGridColumnHeader menuHeader;

        private void ColumnHeaderMenu_Opened(object sender, RoutedEventArgs e)
        {
            // The header whose menu opened names the field the menu items act on.
            menuHeader = (sender as ContextMenu)?.PlacementTarget as DataGridColumnHeader;
        }

        // Sets the field of the points picked in the grid (of all points when none is picked) to the value entered.
        private void ModifyValue_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens until a header menu has been opened on a column with a bound path.
            string field = GetFieldNameFromHeader(menuHeader);
            if (field == null) return;
            // When no point is flagged, the change applies to every point.
            List<CogoPoint> points = viewModel.AllPoints.Where(p => p.IsInSelection).ToList();
            if (points.Count == 0) points = viewModel.AllPoints.ToList();

            // The dialog is shown the distinct current values of the field; for codes "TREE",
            // "TREE" and "MH" it gets "TREE" and "MH".
            var win = new ModifyFieldValueWindow(field, points.Select(p => GetFieldValue(p, field)).Distinct().ToList()) { Owner = this };
            // A cancelled dialog or a null value leaves the points unchanged.
            if (win.ShowDialog() != true || win.NewValue == null) return;

            // The text is parsed with the invariant culture, so "12.5" reads as twelve and a half
            // whatever the system locale; Code and Description take the raw text instead.
            double.TryParse(win.NewValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number);
            foreach (CogoPoint p in points)
            {
                switch (field)
                {
                    case nameof(CogoPoint.Code): p.Code = win.NewValue; break;
                    case nameof(CogoPoint.Northing): p.Northing = number; break;
                    case nameof(CogoPoint.Easting): p.Easting = number; break;
                    case nameof(CogoPoint.Elevation): p.Elevation = number; break;
                    case nameof(CogoPoint.Description): p.Description = win.NewValue; break;
                }
            }
            // Both grids are refreshed so they re-read the values that were just assigned.
            AllPointsGrid.Items.Refresh();
            SelectedPointsGrid.Items.Refresh();
        }
    }
}
