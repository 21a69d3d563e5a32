/*
 * Code-behind for a WPF dialog that divides a plot, working together with a DDF_Controller. The
 * constructor fills every caption from application resources, builds the controller from the two
 * polylines and the start point, and makes it the DataContext, so all handlers read and write it
 * through the view field. The radio and text handlers keep the OK button enabled only while the
 * active mode (plots, area or list) has valid input. The grid handlers edit an
 * ObservableCollection of DistanceUnit rows (add, delete, reorder, reverse, paste, clear) and
 * recompute the sum and the remaining distance as rows change. getAngle_Click lets the user pick a
 * line in the drawing to set the controller's direction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;
using Application = System.Windows.Application;
using CADApp = LanlaZa.ApplicationServices.Application;
using Line = Teigha.DatabaseServices.Line;

namespace CYLAVIO.Views.Cadaster_Views
{
    /// <summary>
    /// Interaction logic for DDF_View.xaml
    /// </summary>
    public partial class DDF_View
    {
        /// <summary>
        /// Controller created in the constructor and shared by every handler; it is also the
        /// binding source, so values set here reach the XAML bindings.
        /// </summary>
        DDF_Controller view;
        public DDF_View(SP_Polyline plot, SP_Polyline cl, Point3d sp)
        {
            InitializeComponent();
            // Every caption comes from application resources rather than from XAML literals, so
            // the text follows whichever resource dictionary is loaded.
            Title = Application.Current.FindResource("DDF").ToString();
            PlotNameLabel.Content = Application.Current.FindResource("Title_Plot").ToString();
            PlotValueLabel.Content = Application.Current.FindResource("Title_Number").ToString();
            AreaLabel.Content = Application.Current.FindResource("Title_Area").ToString();
            ListLabel.Content = Application.Current.FindResource("Title_Items").ToString();
            PlotsRadio.Content = Application.Current.FindResource("CType_Numbers").ToString();
            AreaRadio.Content = Application.Current.FindResource("CType_Area").ToString();
            ListRadio.Content = Application.Current.FindResource("CType_List").ToString();
            WarningText.Text = Application.Current.FindResource("Prec_Txt").ToString();

            // The existing inlines are cleared first so that only the single bold run from the
            // resource is shown.
            InfoText.Inlines.Clear();
            Run infoRun = new Run(Application.Current.FindResource("Left").ToString());
            infoRun.FontWeight = FontWeights.Bold;
            InfoText.Inlines.Add(infoRun);

            OkButton.Content = Application.Current.FindResource("OK").ToString();
            CloseButton.Content = Application.Current.FindResource("Close").ToString();

            view = new DDF_Controller(plot, cl, sp);
            DataContext = view;

            // Gives the controller a way to close this window, but an action it already set is
            // kept.
            if (view.closeAction == null)
                view.closeAction = Close;
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Reacts only while plot mode is on; in the other modes the OK state is left to the text
        /// and mode-change handlers.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (Convert.ToBoolean(view.Left_Plots))
            {
                if (Validation.GetHasError(PlotsTextBox))
                {
                    OkButton.IsEnabled = false;
                }
                else
                {
                    OkButton.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Each branch checks only the input that belongs to the active mode; list mode has no
        /// validation rule of its own here and instead compares the list total with the full
        /// length.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Convert.ToBoolean(view.Left_Plots))
            {
                if (Validation.GetHasError(PlotsTextBox))
                {
                    OkButton.IsEnabled = false;
                }
                else
                {
                    OkButton.IsEnabled = true;
                }
            }
            else if (Convert.ToBoolean(view.Left_Area))
            {
                if (Validation.GetHasError(AreaTextBox))
                {
                    OkButton.IsEnabled = false;
                }
                else
                {
                    OkButton.IsEnabled = true;
                }
            }
            else if (Convert.ToBoolean(view.Left_List))
            {
                // A negative remainder means the rows add up to more than TotalDistance, e.g. 60 +
                // 50 against 100 gives -10, so OK is blocked and the warning is shown.
                if (view.RemainingDistance < 0)
                {
                    OkButton.IsEnabled = false;
                    WarningText.Visibility = Visibility.Visible;
                }
                else
                {
                    OkButton.IsEnabled = true;
                    WarningText.Visibility = Visibility.Collapsed;
                }
            }


        }

        private void Preview_left(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// A new row starts at half the total length, e.g. 50 when TotalDistance is 100; the
        /// LoadingRow handler then recomputes the sums.
        /// </summary>
        private void AddRow_Click(object sender, RoutedEventArgs e)
        {
            view.Items.Add(new DistanceUnit(view.TotalDistance / 2));
        }

        private void DeleteRow_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is removed when no row is selected or the selection is not a DistanceUnit.
            DistanceUnit src = UnitsGrid.SelectedItem as DistanceUnit;

            if (src == null)
                return;

            ObservableCollection<DistanceUnit> Items = UnitsGrid.ItemsSource as ObservableCollection<DistanceUnit>;
            Items.Remove(src);
        }

        /// <summary>
        /// Each pass moves the current last item to position i, which reverses in place: [A,B,C]
        /// becomes [C,A,B], then [C,B,A], and the final pass moves A onto itself.
        /// </summary>
        private void ReverseList_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<DistanceUnit> Items = UnitsGrid.ItemsSource as ObservableCollection<DistanceUnit>;

            for (int i = 0; i < Items.Count; i += 1)
                Items.Move(Items.Count - 1, i);
        }

        private void MoveUp_Click(object sender, RoutedEventArgs e)
        {

            DistanceUnit src = UnitsGrid.SelectedItem as DistanceUnit;
            if (src == null)
                return;

            ObservableCollection<DistanceUnit> Items = UnitsGrid.ItemsSource as ObservableCollection<DistanceUnit>;

            // The first row cannot move up; Move shifts the item and raises a single Move
            // notification, so the grid keeps the same object.
            int index = Items.IndexOf(src);
            if (index > 0)
            {
                Items.Move(index, index - 1);
            }
        }

        private void MoveDown_Click(object sender, RoutedEventArgs e)
        {
            DistanceUnit src = UnitsGrid.SelectedItem as DistanceUnit;
            if (src == null)
                return;

            ObservableCollection<DistanceUnit> Items = UnitsGrid.ItemsSource as ObservableCollection<DistanceUnit>;

            int index = Items.IndexOf(src);
            // The last row cannot move down.
            if (index < Items.Count - 1)
            {
                Items.Move(index, index + 1);
            }
        }

        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            string text = Clipboard.GetText();

            var reg = new Regex(Environment.NewLine);
            var s = reg.Replace(text, Environment.NewLine);
            var r = s.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            // The first clipboard line sets the column count; each later line is read only up to
            // that many cells.
            var list = r[0];
            string[] rows = list.Split('\t');

            ObservableCollection<DistanceUnit> Items = UnitsGrid.ItemsSource as ObservableCollection<DistanceUnit>;

            int i = 0;
            // New rows are appended after the existing ones, and every clipboard line, the first
            // one included, becomes a row.
            while (i < r.Length)
            {
                try
                {
                    string cleaned = r[i];
                    string[] cells = cleaned.Split('\t');
                    DistanceUnit du = new DistanceUnit();
                    // Every cell within that width is written to the same TextValue property, so
                    // after the loop the row holds the rightmost cell that was read.
                    for (int j = 0; j < rows.Length && j < cells.Length; j++)
                    {
                        PropertyInfo pi = typeof(DistanceUnit).GetProperty("TextValue");
                        if (pi != null)
                        {
                            // ChangeType converts the cell text to the property's declared type
                            // before it is set by reflection.
                            var value = Convert.ChangeType(cells[j], pi.PropertyType);
                            pi.SetValue(du, value, null);
                        }
                    }
                    // A line whose conversion throws is skipped by the empty catch, so one bad
                    // line does not stop the rest of the paste.
                    Items.Add(du);
                }
                catch (Exception)
                {

                }
                i += 1;
            }
        }

        private void ClearAll_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<DistanceUnit> Items = UnitsGrid.ItemsSource as ObservableCollection<DistanceUnit>;
            Items.Clear();
        }

        /// <summary>
        /// Row loading and unloading follow additions and removals in the grid, so both totals are
        /// recomputed from the whole list each time, e.g. total 100 with rows 30 and 50 gives
        /// Items_check 80 and RemainingDistance 20.
        /// </summary>
        private void DataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            view.Items_check = view.Items.Sum(d => d.Distance);
            view.RemainingDistance = view.TotalDistance - view.Items.Sum(d => d.Distance);
        }
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            view.Items_check = view.Items.Sum(d => d.Distance);
            view.RemainingDistance = view.TotalDistance - view.Items.Sum(d => d.Distance);
        }
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // CellEditEnding fires before the edited value is committed to the item, so the sum
            // is deferred until the commit has run.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                view.Items_check = view.Items.Sum(d => d.Distance);
                view.RemainingDistance = view.TotalDistance - view.Items.Sum(d => d.Distance);
            }), System.Windows.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// UpdateSource pushes the text box's current text into the controller so that its
        /// validation runs again now that this mode is active.
        /// </summary>
        private void Left_Plots_Checked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpr3 = this.PlotsTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateSource();
            }

            // OK is enabled first and then switched off if any of the three inputs still has a
            // validation error, whichever mode is on.
            OkButton.IsEnabled = true;

            if (Validation.GetHasError(PlotsTextBox))
            {
                OkButton.IsEnabled = false;
            }

            if (Validation.GetHasError(AreaTextBox))
            {
                OkButton.IsEnabled = false;
            }

            if (Validation.GetHasError(ListTextBox))
            {
                OkButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// UpdateTarget reloads the text boxes from the controller, so text that was never
        /// committed gives way to the bound value when the mode is left.
        /// </summary>
        private void Left_Plots_UnChecked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpr3 = this.PlotsTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateTarget();
            }
            bindingExpr3 = this.AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateTarget();
            }
            OkButton.IsEnabled = true;

            if (Validation.GetHasError(PlotsTextBox))
            {
                OkButton.IsEnabled = false;
            }

            if (Validation.GetHasError(AreaTextBox))
            {
                OkButton.IsEnabled = false;
            }

            if (Validation.GetHasError(ListTextBox))
            {
                OkButton.IsEnabled = false;
            }
        }
        private void Left_Area_Checked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpr3 = this.AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateSource();
            }

            OkButton.IsEnabled = true;

            if (Validation.GetHasError(PlotsTextBox))
            {
                OkButton.IsEnabled = false;
            }
            if (Validation.GetHasError(AreaTextBox))
            {
                OkButton.IsEnabled = false;
            }
            if (Validation.GetHasError(ListTextBox))
            {
                OkButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same refresh as on leaving plot mode, applied here to the area box; the OK check that
        /// follows is the same three-way check.
        /// </summary>
        private void Left_Area_UnChecked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpr3 = this.AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateTarget();
            }
            bindingExpr3 = this.AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateTarget();
            }
            OkButton.IsEnabled = true;

            if (Validation.GetHasError(PlotsTextBox))
            {
                OkButton.IsEnabled = false;
            }
            if (Validation.GetHasError(AreaTextBox))
            {
                OkButton.IsEnabled = false;
            }
            if (Validation.GetHasError(ListTextBox))
            {
                OkButton.IsEnabled = false;
            }
        }

        private void Left_List_Checked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpr3 = this.ListTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateSource();
            }

            OkButton.IsEnabled = true;

            if (Validation.GetHasError(PlotsTextBox))
            {
                OkButton.IsEnabled = false;
            }

            if (Validation.GetHasError(AreaTextBox))
            {
                OkButton.IsEnabled = false;
            }

            if (Validation.GetHasError(ListTextBox))
            {
                OkButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Leaving list mode reloads the list box and the area box from the controller before the
        /// OK state is checked again.
        /// </summary>
        private void Left_List_UnChecked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpr3 = this.ListTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateTarget();
            }
            bindingExpr3 = this.AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpr3 != null)
            {
                bindingExpr3.UpdateTarget();
            }
            OkButton.IsEnabled = true;

            if (Validation.GetHasError(PlotsTextBox))
            {
                OkButton.IsEnabled = false;
            }

            if (Validation.GetHasError(AreaTextBox))
            {
                OkButton.IsEnabled = false;
            }

            if (Validation.GetHasError(ListTextBox))
            {
                OkButton.IsEnabled = false;
            }
        }

        private void getAngle_Click(object sender, RoutedEventArgs e)
        {
            // The command works on the current drawing's editor, and the using block holds the
            // user interaction open while a line is picked.
            Document doc = CADApp.DocumentManager.CurrentDocument;
            Editor ed = doc.Editor;
            using (EditorUserInteraction pt = ed.StartUserInteraction(this))
            {
                ed.WriteMessage("Select First Line");

                Line l1 = SP_Utilities.SelectLine();

                // A cancelled pick leaves the direction unchanged; the using block still disposes
                // the interaction.
                if (l1 == null)
                    return;

                // A zero-length line has no direction, and normalizing a zero vector would not
                // give a usable result, so the user is told and nothing is set.
                if (l1.Length == (double)0.0)
                {
                    CADApp.ShowAlertDialog("No Angle can be found. Length is 0.");
                    pt.End();
                    return;
                }

                DDF_Controller vw = view;
                // The direction runs from the line's start to its end and is normalized to unit
                // length, e.g. a line from (0,0,0) to (3,4,0) gives (0.6,0.8,0).
                Vector3d vector3d = l1.EndPoint - l1.StartPoint;
                vw.Direction = vector3d.GetNormal();
                pt.End();
            }
        }
    }
}
