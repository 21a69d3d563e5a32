/*
 * Dialog code-behind that builds a PlotDivider from the constructor's geometry, either two
 * polylines and a point or a polyline, a cut line and a point, and makes it the window's data
 * context. The handlers enable or disable the OK button from the view model's mode flags, the text
 * boxes and the unassigned area. Other handlers edit the grid's AreaUnit collection by adding,
 * deleting, moving, reversing, pasting or clearing rows. Whenever rows load, unload or finish an
 * edit, the area sum and the remainder of del_plot_s are recomputed, and the view model can close
 * the window through CloseAction.
 */
using CYLAVIO.Models.Cadaster;
using Singletons;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using static CYLAVIO.Driver;
using Clipboard = System.Windows.Clipboard;
using Teigha.Geometry;


namespace CYLAVIO.Views.Cadaster_Views
{
    /// <summary>
    /// Interaction logic for DDZ_View.xaml
    /// </summary>
    public partial class DDZ_View : Window
    {
        /// <summary>
        /// Created once in the constructor and also used as the DataContext, so bindings and
        /// handlers work on the same object; handlers read its mode flags, DDZList and del_plot_s,
        /// and write otklonenie and difference back.
        /// </summary>
        private PlotDivider ddzViewModel;
        public DDZ_View(SP_Polyline pl, SP_Polyline ppl,Point3d p, bool reverse)
        {
            // Named controls exist only after InitializeComponent, so it must run before any label
            // or button below is touched.
            InitializeComponent();
            this.Title = LanguageManager.GetString("misli_ddz_ddz");
            NumberLabel.Content = LanguageManager.GetString("misli_ddz_scale");
            AreaLabel.Content = LanguageManager.GetString("misli_ddz_info");
            PerimeterLabel.Content = LanguageManager.GetString("misli_ddz_info1");
            RatioLabel.Content = LanguageManager.GetString("misli_ddz_info2");
            FirstLabel.Content = LanguageManager.GetString("misli_ddz_info3");
            SecondLabel.Content = LanguageManager.GetString("misli_ddz_info4");
            PlotsRadio.Content = LanguageManager.GetString("misli_ddz_radio1");
            AreaRadio.Content = LanguageManager.GetString("misli_ddz_radio2");
            ListRadio.Content = LanguageManager.GetString("misli_ddz_radio3");
            StatusText.Text = LanguageManager.GetString("misli_ddz_info5");
            // Clearing first leaves the bold warning as the only inline in the preview text.
            PreviewText.Inlines.Clear();
            var warningRun = new Run(LanguageManager.GetString("misli_ddz_warning"));
            warningRun.FontWeight = FontWeights.Bold;
            PreviewText.Inlines.Add(warningRun);
            OkButton.Content = LanguageManager.GetString("btn_ok");
            CloseButton.Content = LanguageManager.GetString("btn_close");

            // The view model is built before it is assigned as DataContext, so bindings resolve
            // against it from the start.
            ddzViewModel = new PlotDivider(pl, ppl, p);
            DataContext = ddzViewModel;
            // A CloseAction already set by PlotDivider is kept; otherwise the view model closes
            // this window when it invokes the action.
            if (ddzViewModel.CloseAction == null)
                ddzViewModel.CloseAction = () => { Close(); };
        }
        /// <summary>
        /// Cut-line variant: it sets a fixed title and hides two grid rows, but otherwise sets up
        /// the controls and the view model in the same way.
        /// </summary>
        public DDZ_View(SP_Polyline pl, CutLine cl, Point3d p)
        {
            InitializeComponent();
            this.Title = "DDZ";
            NumberLabel.Content = LanguageManager.GetString("misli_ddz_scale");
            AreaLabel.Content = LanguageManager.GetString("misli_ddz_info");
            PerimeterLabel.Content = LanguageManager.GetString("misli_ddz_info1");
            RatioLabel.Content = LanguageManager.GetString("misli_ddz_info2");
            FirstLabel.Content = LanguageManager.GetString("misli_ddz_info3");
            SecondLabel.Content = LanguageManager.GetString("misli_ddz_info4");
            // A height of zero hides rows 1 and 2 without removing their controls, so the handlers
            // below can still read those text boxes.
            LayoutGrid.RowDefinitions[1].Height = new GridLength(0);
            LayoutGrid.RowDefinitions[2].Height = new GridLength(0);
            PlotsRadio.Content = LanguageManager.GetString("misli_ddz_radio1");
            AreaRadio.Content = LanguageManager.GetString("misli_ddz_radio2");
            ListRadio.Content = LanguageManager.GetString("misli_ddz_radio3");
            StatusText.Text = LanguageManager.GetString("misli_ddz_info5");
            PreviewText.Inlines.Clear();
            var warningRun = new Run(LanguageManager.GetString("misli_ddz_warning"));
            warningRun.FontWeight = FontWeights.Bold;
            PreviewText.Inlines.Add(warningRun);
            OkButton.Content = LanguageManager.GetString("btn_ok");
            CloseButton.Content = LanguageManager.GetString("btn_close");

            ddzViewModel = new PlotDivider(pl, cl, p);
            DataContext = ddzViewModel;
            if (ddzViewModel.CloseAction == null)
                ddzViewModel.CloseAction = () => { Close(); };
        }
        private void click_close(object sender, RoutedEventArgs e)
        {
           this.Close();
        }
        /// <summary>
        /// The flags are tested in order Normal, PointToLine, cutLine, and only the first true one
        /// decides; if none is true the button is left as it was.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (ddzViewModel.Normal)
            {
                if (PlotsTextBox.Text == "")
                {
                    OkButton.IsEnabled = false;
                }
                else
                {
                    OkButton.IsEnabled = true;
                }
            }
            else if (ddzViewModel.PointToLine)
            {
                if (AreaTextBox.Text == "")
                {
                    OkButton.IsEnabled = false;
                }
                else
                {
                    OkButton.IsEnabled = true;
                }
            }
            else if (ddzViewModel.cutLine)
            {
                // difference is del_plot_s minus the row sum, not an absolute value: with
                // del_plot_s 1000, a sum of 999.995 gives 0.005 and enables OK, and a sum of
                // 1000.5 gives -0.5, which is also below 0.01.
                if (ddzViewModel.difference < 0.01) { 
                    OkButton.IsEnabled = true;
                    StatusText.Visibility = Visibility.Hidden;
                }
                else
                {
                    OkButton.IsEnabled = false;
                    StatusText.Visibility = Visibility.Visible;
                }
            }

        }

        /// <summary>
        /// Applies the same per-mode rule as RadioButton_Checked on every text change, so the
        /// button follows the user's typing.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ddzViewModel.Normal)
            {
                if (PlotsTextBox.Text == "")
                {
                    OkButton.IsEnabled = false;
                }
                else
                {
                    OkButton.IsEnabled = true;
                }
            }
            else if (ddzViewModel.PointToLine)
            {
                if (AreaTextBox.Text == "")
                {
                    OkButton.IsEnabled = false;
                }
                else
                {
                    OkButton.IsEnabled = true;
                }
            }
            else if (ddzViewModel.cutLine)
            {
                if (ddzViewModel.difference < 0.01)
                {
                    OkButton.IsEnabled = true;
                    StatusText.Visibility = Visibility.Hidden;
                }
                else
                {
                    OkButton.IsEnabled = false;
                    StatusText.Visibility = Visibility.Visible;
                }
            }
        }

        private void Preview_left(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void AddRow_Click(object sender, RoutedEventArgs e)
        {
            // A new row starts at half the plot area, e.g. del_plot_s 1000 gives a row of 500.
            ddzViewModel.DDZList.Add(new AreaUnit(ddzViewModel.del_plot_s / 2));
        }
        private void DeleteRow_Click(object sender, RoutedEventArgs e)
        {
            // With no AreaUnit selected the click does nothing.
            if (!(AreaGrid.SelectedItem is AreaUnit element)) return;
            var list = AreaGrid.ItemsSource as ObservableCollection<AreaUnit>;
            list.Remove(element);
        }
        private void ReverseList_Click(object sender, RoutedEventArgs e)
        {
            var yourCollection = AreaGrid.ItemsSource as ObservableCollection<AreaUnit>;
            // Each pass moves the current last item to index i: [A,B,C] becomes [C,A,B], then
            // [C,B,A], and the last pass moves A onto itself; the collection is reversed in place,
            // not replaced.
            for (int i = 0; i < yourCollection.Count; i++)
                yourCollection.Move(yourCollection.Count - 1, i);
        }
        private void MoveUp_Click(object sender, RoutedEventArgs e)
        {
            if (!(AreaGrid.SelectedItem is AreaUnit element)) return;
            var list = AreaGrid.ItemsSource as ObservableCollection<AreaUnit>;
            var idx = list.IndexOf(element);

            // The first row cannot move up, so the check keeps Move inside the list.
            if (idx > 0)
            {
                list.Move(idx, idx - 1);
            }
        }
        private void MoveDown_Click(object sender, RoutedEventArgs e)
        {
            if (!(AreaGrid.SelectedItem is AreaUnit element)) return;
            var list = AreaGrid.ItemsSource as ObservableCollection<AreaUnit>;
            var idx = list.IndexOf(element);

            // The last row cannot move down.
            if (idx < list.Count - 1)
            {
                list.Move(idx, idx + 1);
            }
        }
        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            var clip = Clipboard.GetText();
            var cleanRegex = new Regex(@"[^\S\n\t]");
            // Every whitespace character except tabs and newlines is removed before splitting,
            // so each line of the clipboard text becomes its own row.
            string cleanText = cleanRegex.Replace(clip.Trim(), "");
            // Carriage returns are among the removed characters, so CRLF text splits into lines on
            // '\n' alone.
            var lineFields = cleanText.Split(new[] { '\n' });
            // The number of columns comes from the first line; fields past that count on later
            // lines are ignored.
            var columnsArray = lineFields[0].Split(new[] { '\t' });
            var dtoCollection = AreaGrid.ItemsSource as ObservableCollection<AreaUnit>;
            for (int i = 0; i < lineFields.Length; i++)
            {
                var line = lineFields[i];
                var fieldsCurrentLine = line.Split(new[] { '\t' });
                var dataTransferObj = new AreaUnit();
                var parsed = true;
                // Every column writes the same Area property, so the last column that parses wins:
                // "12.5\t30" yields an Area of 30, and a failure in any column drops the whole
                // line.
                for (int j = 0; j < columnsArray.Length && j < fieldsCurrentLine.Length; j++)
                {
                    var propWeAreUpdatingOnDataTransObj = typeof(AreaUnit).GetProperty("Area");
                    if (propWeAreUpdatingOnDataTransObj != null)
                    {
                        // Convert.ChangeType parses with the current culture and throws on text
                        // that is not a number; such a line is skipped. Empty clipboard text
                        // also reaches this point as an empty string.
                        try
                        {
                            var value = Convert.ChangeType(fieldsCurrentLine[j], propWeAreUpdatingOnDataTransObj.PropertyType);
                            propWeAreUpdatingOnDataTransObj.SetValue(dataTransferObj, value);
                        }
                        catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                        {
                            parsed = false;
                        }
                    }
                }
                if (parsed)
                    dtoCollection.Add(dataTransferObj);
            }
        }
        private void ClearAll_Click(object sender, RoutedEventArgs e)
        {
            var list = AreaGrid.ItemsSource as ObservableCollection<AreaUnit>;
            list.Clear();
        }
        private void DataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // Sum and remainder are recomputed from the whole list: with del_plot_s 1000 and rows
            // of 400 and 550, otklonenie is 950 and difference is 50.
            ddzViewModel.otklonenie = ddzViewModel.DDZList.Sum(a => a.Area);
            ddzViewModel.difference = ddzViewModel.del_plot_s - ddzViewModel.DDZList.Sum(a => a.Area);
        }
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Runs for each row that enters the grid, so added and pasted rows are counted as they
            // appear.
            ddzViewModel.otklonenie = ddzViewModel.DDZList.Sum(a => a.Area);
            ddzViewModel.difference = ddzViewModel.del_plot_s - ddzViewModel.DDZList.Sum(a => a.Area);
        }
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // CellEditEnding fires before the edited value is written to the AreaUnit, so the sums
            // are queued on the dispatcher to run after the commit and include the new value.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ddzViewModel.otklonenie = ddzViewModel.DDZList.Sum(a => a.Area);
                ddzViewModel.difference = ddzViewModel.del_plot_s - ddzViewModel.DDZList.Sum(a => a.Area);
            }));
        }

        private void Left_Plots_Checked(object sender, RoutedEventArgs e)
        {
            // UpdateTarget reloads the box from the view model, so the box shows the source value
            // for this option.
            var _be = PlotsTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateTarget();
            }
            // Unlike RadioButton_Checked, this requires all three boxes to be non-empty, including
            // any hidden in the cut-line layout.
            OkButton.IsEnabled = true;
            if (PlotsTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (AreaTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (ListTextBox.Text == "") { OkButton.IsEnabled = false; }

        }

        private void Left_Plots_UnChecked(object sender, RoutedEventArgs e)
        {
            // UpdateSource pushes the box's current text into the view model as the option is
            // left, even if the binding's own trigger has not fired yet.
            var _be = PlotsTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateSource();
            }
            // The area box is pushed as well, so its typed value also reaches the view model.
            _be = AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateSource();
            }
            OkButton.IsEnabled = true;
            if (PlotsTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (AreaTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (ListTextBox.Text == "") { OkButton.IsEnabled = false; }
        }

        private void Left_Area_Checked(object sender, RoutedEventArgs e)
        {
            // Reloads the area box from the view model as this option becomes active.
            var _be = AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateTarget();
            }
            OkButton.IsEnabled = true;
            if (PlotsTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (AreaTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (ListTextBox.Text == "") { OkButton.IsEnabled = false; }
        }

        private void Left_Area_UnChecked(object sender, RoutedEventArgs e)
        {
            // Pushes the area text into the view model as this option is left.
            var _be = AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateSource();
            }
            _be = AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateSource();
            }
            OkButton.IsEnabled = true;
            if (PlotsTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (AreaTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (ListTextBox.Text == "") { OkButton.IsEnabled = false; }
        }

        private void Left_List_Checked(object sender, RoutedEventArgs e)
        {
            // Reloads the list box from the view model as this option becomes active.
            var _be = ListTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateTarget();
            }
            OkButton.IsEnabled = true;
            if (PlotsTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (AreaTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (ListTextBox.Text == "") { OkButton.IsEnabled = false; }
        }
        private void Left_List_UnChecked(object sender, RoutedEventArgs e)
        {
            // Pushes the list box text and then the area box text into the view model, followed by
            // the same all-three check on OK.
            var _be = ListTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateSource();
            }
            _be = AreaTextBox.GetBindingExpression(TextBox.TextProperty);
            if (_be != null)
            {
                _be.UpdateSource();
            }
            OkButton.IsEnabled = true;
            if (PlotsTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (AreaTextBox.Text == "") { OkButton.IsEnabled = false; }
            if (ListTextBox.Text == "") { OkButton.IsEnabled = false; }
        }
    }
}
