/*
 * Runs a window for setting up atlas sheets. It fills every caption from LanguageManager, builds
 * an AtlasSheetsViewModel from the given atlas names and binds to it. Most click handlers hand
 * control to the drawing with StartUserInteraction, ask the user to pick points or corners, and
 * write the results as coordinates and sizes into that view model, which is the state they all
 * share. Zoom_Click shows one sheet's outline with a temporary zoom label, and the scale bar
 * handlers open a modal ScaleBarView on the view model's cartographyViewModel. Each labels,
 * gridlines, sheet number, index plan and QR code checkbox handler first refreshes its text box
 * bindings and then calls disableCreateDD, which sets whether the Apply button is enabled from the
 * text boxes' validation errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Doc = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.Cartography_Views
{
    public partial class CreateDDAtlasSheets_View : Window
    {
        /// <summary>
        /// The view model built in the constructor and set as DataContext; every pick handler
        /// writes its results into it.
        /// </summary>
        private AtlasSheetsViewModel vm;
        /// <summary>
        /// After the constructor runs, this holds the collection that vm.cartoSheets returned, so
        /// changes made through either name are seen through both; the empty collection made here
        /// is replaced.
        /// </summary>
        public ObservableCollection<Models.Carto.CartoSheet> items = new ObservableCollection<Models.Carto.CartoSheet>();

        /// <summary>
        /// atlasNames is passed only to the view model; the captions are set first, each from a
        /// LanguageManager key named like its control.
        /// </summary>
        public CreateDDAtlasSheets_View(List<String> atlasNames)
        {
            InitializeComponent();
            Title = LanguageManager.GetString("CreateDDAtlasSheets_View");
            ApplyButton.Content = LanguageManager.GetString("ApplyButton");
            CloseButton.Content = LanguageManager.GetString("CloseButton");
            TitleBlockCheckBox.Content = LanguageManager.GetString("TitleBlockCheckBox");
            TitleCheckBox.Content = LanguageManager.GetString("TitleCheckBox");
            ScaleBarCheckBox.Content = LanguageManager.GetString("ScaleBarCheckBox");
            NorthArrowCheckBox.Content = LanguageManager.GetString("NorthArrowCheckBox");
            AtlasLabel.Content = LanguageManager.GetString("AtlasLabel");
            GridlinesLabel.Content = LanguageManager.GetString("GridlinesLabel");
            LabelsPrefixLabel.Content = LanguageManager.GetString("LabelsPrefixLabel");
            LabelsSuffixLabel.Content = LanguageManager.GetString("LabelsSuffixLabel");
            SheetNumberLabel.Content = LanguageManager.GetString("SheetNumberLabel");
            GridlinesTextLabel.Content = LanguageManager.GetString("GridlinesTextLabel");
            GridlinesSpacingLabel.Content = LanguageManager.GetString("GridlinesSpacingLabel");
            QrCodeLabel.Content = LanguageManager.GetString("QrCodeLabel");
            SheetNumberTextLabel.Content = LanguageManager.GetString("SheetNumberTextLabel");
            SheetNumberPrefixLabel.Content = LanguageManager.GetString("SheetNumberPrefixLabel");
            IndexPlanLabel.Content = LanguageManager.GetString("IndexPlanLabel");
            IndexPlanSpacingLabel.Content = LanguageManager.GetString("IndexPlanSpacingLabel");
            TextGroupBox.Header = LanguageManager.GetString("TextGroupBox");
            LabelsGroupBox.Header = LanguageManager.GetString("LabelsGroupBox");
            QrCodeCheckBox.Content = LanguageManager.GetString("QrCodeCheckBox");
            SheetNumberCheckBox.Content = LanguageManager.GetString("SheetNumberCheckBox");
            IndexPlanCheckBox.Content = LanguageManager.GetString("IndexPlanCheckBox");
            OptionCheckBox.Content = LanguageManager.GetString("OptionCheckBox");
            vm = new AtlasSheetsViewModel(atlasNames);
            DataContext = vm;
            items = new ObservableCollection<Models.Carto.CartoSheet>();
            items = vm.cartoSheets;
            // The window's Close is given to the view model only when it has no close action yet,
            // so one it already has is kept; either way the view model can then close this window.
            if (vm.CloseAction is null)
                vm.CloseAction = new Action(Close);
        }

        // The sheet list's zoom box: its binding writes the sheet's Zoom; nothing more is done.
        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }

        // The sheet's Preview button: this view names no layout to show, so it does nothing.
        private void LayoutPreview_Click(object sender, RoutedEventArgs e)
        {
        }

        private void click_close(object sender, RoutedEventArgs e) => Close();

        /// <summary>
        /// Zooms the drawing to one sheet's outline, writes that sheet's zoom value at the
        /// outline's first vertex and waits at a prompt so the user can look before control returns
        /// to the window. The button's Tag must be the sheet's Handle string, because it is used
        /// both to resolve the polyline and to find the matching CartoSheet.
        /// </summary>
        private void Zoom_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            var document = Doc.DocumentManager.MdiActiveDocument;
            var database = document.Database;
            var editor = document.Editor;
            using (document.LockDocument())
            {
                this.Activate();
            }

            // Everything in this block runs while the user works in the drawing; interaction.End
            // hands control back to this window.
            using (var interaction = editor.StartUserInteraction(this))
            {
                var polylineId = Singletons.ObjectIdResolver.GetObjectId(button.Tag.ToString());
                Utils.ZoomToObject(polylineId, 1.1);
                // The transaction is never committed, so disposing it aborts it and the label
                // added below is rolled back; the label exists only while the prompt waits.
                using (document.LockDocument())
                using (var tr = database.TransactionManager.StartTransaction())
                {
                    var polyline = tr.GetObject(polylineId, OpenMode.ForRead) as Polyline;
                    var scale_bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                    // Model space is opened for write so the label can be appended to it.
                    var bt = tr.GetObject(scale_bt[BlockTableRecord.ModelSpace],
                        OpenMode.ForWrite) as BlockTableRecord;
                    var point1 = polyline.GetPoint2dAt(0);

                    var txt = new DBText();
                    // The sheet is found by comparing each CartoSheet's Handle with the same Tag
                    // string that gave the polyline.
                    var sheet = vm.cartoSheets.Where(cartoSheet => cartoSheet.Handle == button.Tag.ToString()).FirstOrDefault();
                    // The cast to int drops any fractional part, so a Zoom of 2.7 would be shown
                    // as 2.
                    txt.TextString = ((int)sheet.Zoom).ToString();
                    // TextSizeOnSheet is divided by 1000, so a size of 2500 gives text 2.5 drawing
                    // units high.
                    txt.Height = vm.TextSizeOnSheet / 1000.0;
                    txt.Justify = AttachmentPoint.BaseLeft;
                    txt.Position = new Point3d(point1.X, point1.Y, 0);
                    bt.AppendEntity(txt);
                    tr.AddNewlyCreatedDBObject(txt, true);
                    txt.SetDatabaseDefaults(database);

                    // No keywords are added and the result is ignored: the prompt only holds the
                    // zoomed view and its label on screen until the user answers, for example with
                    // Escape.
                    var prOpts = new PromptKeywordOptions("\nPress escape to exit Zooming");
                    editor.GetKeywords(prOpts);
                }

                interaction.End();
            }
        }

        /// <summary>
        /// Asks for one point and stores its X and Y as the sheet number position; a cancelled pick
        /// returns before either value is changed.
        /// </summary>
        private void getSheetNumberLocation_Click(object sender, RoutedEventArgs e)
        {
            var document = Doc.DocumentManager.MdiActiveDocument;
            var editor = document.Editor;
            var database = document.Database;
            using (var doclock = editor.StartUserInteraction(this))
            {
                // The document is locked only for the main window title change; the point prompt
                // after it runs outside the lock.
                using (document.LockDocument())
                {
                    Doc.MainWindow.Text = vm.mainWindowTitle;
                }

                var ptOpts = new PromptPointOptions(@"Select sheet number location:");
                var ptRes = editor.GetPoint(ptOpts);

                if (ptRes.Status == PromptStatus.Cancel)
                {
                    doclock.End();
                    return;
                }

                var pt1 = ptRes.Value;
                vm.sheetNumberX = pt1.X;
                vm.sheetNumberY = pt1.Y;
                doclock.End();
            }
        }

        /// <summary>
        /// Asks for two opposite corners of the QR code box. Whichever corner is picked first, the
        /// lower-left corner of the box is stored, and only the width is kept: picks (10,5) then
        /// (4.123,9) give qrCodeX 4.123, qrCodeY 5 and a width of 5.877 rounded to 5.88. Cancelling
        /// either prompt returns before any value is changed.
        /// </summary>
        private void getQrCodeLocation_Click(object sender, EventArgs e)
        {
            var document = Doc.DocumentManager.MdiActiveDocument;
            var editor = document.Editor;
            var database = document.Database;
            using (var doclock = editor.StartUserInteraction(this))
            {
                using (document.LockDocument())
                {
                    Doc.MainWindow.Text = vm.mainWindowTitle;
                }

                var ptOpts = new PromptPointOptions(@"Select QR code bottom-right location:");
                var ptRes = editor.GetPoint(ptOpts);

                if (ptRes.Status == PromptStatus.Cancel)
                {
                    doclock.End();
                    return;
                }

                var pt1 = ptRes.Value;

                var PromptSecondCornerOptions =
                    new PromptCornerOptions("\nSecond Corner", pt1);
                var ptRes2 = editor.GetCorner(PromptSecondCornerOptions);

                if (ptRes2.Status == PromptStatus.Cancel)
                {
                    doclock.End();
                    return;
                }

                var pt2 = ptRes2.Value;
                // Adding both points to an empty Extents3d makes MinPoint their smaller X and
                // smaller Y.
                var ext = new Extents3d();
                ext.AddPoint(pt1);
                ext.AddPoint(pt2);
                var min = ext.MinPoint;
                vm.qrCodeX = min.X;
                vm.qrCodeY = min.Y;
                vm.qrCodeWidth =
                    Math.Round(Math.Abs(pt2.X - pt1.X), 2);
                doclock.End();
            }
        }

        /// <summary>
        /// Like the QR code pick, but finds the lower-left corner by comparing the two points axis
        /// by axis and also sets vm.indexPlan, so a completed pick switches the index plan on.
        /// Picks (8,2) then (3,6) give indexPlanX 3, indexPlanY 2 and a width of 5.
        /// </summary>
        private void getIndexPlanLocation_Click(object sender, EventArgs e)
        {
            var document = Doc.DocumentManager.MdiActiveDocument;
            var editor = document.Editor;
            var database = document.Database;
            using (var doclock = editor.StartUserInteraction(this))
            {
                using (document.LockDocument())
                {
                    Doc.MainWindow.Text = vm.mainWindowTitle;
                }

                var ptOpts = new PromptPointOptions(@"Select index plan bottom-left location:");
                var ptRes = editor.GetPoint(ptOpts);

                if (ptRes.Status == PromptStatus.Cancel)
                {
                    doclock.End();
                    return;
                }

                var pt1 = ptRes.Value;

                var PromptSecondCornerOptions =
                    new PromptCornerOptions("\nSecond Corner", pt1);
                var ptRes2 = editor.GetCorner(PromptSecondCornerOptions);

                if (ptRes2.Status == PromptStatus.Cancel)
                {
                    doclock.End();
                    return;
                }

                var pt2 = ptRes2.Value;
                vm.indexPlanX = pt1.X < pt2.X ? pt1.X : pt2.X;
                vm.indexPlanY = pt1.Y < pt2.Y ? pt1.Y : pt2.Y;
                vm.indexPlanWidth = Math.Abs(pt2.X - pt1.X);
                // The height comes from the picked width times frame height over frame width, so
                // the picked height is ignored. A width of 100 with a 400 by 200 frame gives a
                // height of 50. A frame width of 0 gives an infinite or NaN result.
                vm.indexPlanHeight =
                    vm.indexPlanWidth *
                    (vm.AtlasFrame_Height /
                     vm.AtlasFrame_Width);
                vm.indexPlan = true;
                doclock.End();
            }
        }

        /// <summary>
        /// Restyles a combo box's closed face once it has loaded, but only when it already has
        /// items. It reaches the Border through two lookups by name, toggleButton in the ComboBox
        /// template and templateRoot in that toggle button's template, so it depends on the
        /// templates in use having parts with those names.
        /// </summary>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;
            if (comboBox.Items.Count > 0)
            {
                //get the border of the drop down from the templates
                var template = comboBox.Template;
                var child = template.FindName("toggleButton", comboBox) as
                    System.Windows.Controls.Primitives.ToggleButton;
                var template1 = child.Template;
                var border = template1.FindName("templateRoot", child) as System.Windows.Controls.Border;
                border.BorderBrush = new System.Windows.Media.SolidColorBrush(Singletons.LightGrayMediaColourProvider.GetValue());
                border.Background = new System.Windows.Media.SolidColorBrush(Singletons.WhiteMediaColourProvider.GetValue());
            }
        }

        /// <summary>
        /// Stores one picked point as the scale bar's lower-left position and sets BarHeight to 100
        /// divided by TextSizeOnSheet, which is 2 for a size of 50. selectScaleBar_Click uses 200
        /// instead, so whichever of the two runs last decides BarHeight.
        /// </summary>
        private void getScaleBarLocation_Click(object sender, EventArgs e)
        {
            var document = Doc.DocumentManager.MdiActiveDocument;
            var editor = document.Editor;
            var database = document.Database;
            using (var doclock = editor.StartUserInteraction(this))
            {
                using (document.LockDocument())
                {
                    Doc.MainWindow.Text = vm.mainWindowTitle;
                }

                var ptOpts = new PromptPointOptions(@"Select bottom-left corner of scalebar location:");
                var ptRes = editor.GetPoint(ptOpts);

                if (ptRes.Status == PromptStatus.Cancel)
                {
                    doclock.End();
                    return;
                }

                var pt1 = ptRes.Value;
                vm.ScaleBarX = pt1.X;
                vm.ScaleBarY = pt1.Y;
                vm.cartographyViewModel.BarHeight =
                    100 / vm.TextSizeOnSheet;
                doclock.End();
            }
        }

        /// <summary>
        /// Opens ScaleBarView modally over this window on the shared cartographyViewModel, first
        /// giving that view model a Close delegate so it can shut the dialog. Only if
        /// SelectBtnClicked is true afterwards is the dialog's view model kept as scaleBarVM and
        /// BarHeight set to 200 divided by TextSizeOnSheet, which is 4 for a size of 50; the
        /// ShowModalWindow result is not read.
        /// </summary>
        private void selectScaleBar_Click(object sender, EventArgs e)
        {
            var ScaleBarView = new ScaleBarView(false, vm.cartographyViewModel);

            vm.cartographyViewModel.Close =
                () => ScaleBarView.Close();
            var result = Doc.ShowModalWindow(this, ScaleBarView);
            if (vm.cartographyViewModel.SelectBtnClicked)
            {
                vm.scaleBarVM = ScaleBarView.vm;
                vm.cartographyViewModel.BarHeight =
                    200 / vm.TextSizeOnSheet;
            }
        }

        private void selectNorthArrow_Click(object sender, EventArgs e)
        {
        }

        private void getNorthArrowLocation_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Any edit in the number box re-runs the Apply button check.
        /// </summary>
        private void TxtNumber_TextChanged(object sender,
            System.Windows.Controls.TextChangedEventArgs e)
        {
            disableCreateDD();
        }

        /// <summary>
        /// Passes the string to the active document with SendStringToExecute, echoed on the command
        /// line, so the host runs it as command input rather than this method running it. The
        /// method contains no await, so it runs synchronously and the task it returns is already
        /// complete.
        /// </summary>
        public async System.Threading.Tasks.Task insertQrCodeOle(string s)
        {
            var DMc = Doc.DocumentManager;
            var doc = DMc.MdiActiveDocument;
            doc.SendStringToExecute(s, false, true, true);
        }

        /// <summary>
        /// Sets IsChecked on every sheet. A missing view model or sheet list returns early, and a
        /// NullReferenceException thrown inside the loop, such as from a null item, is caught and
        /// ignored so it does not leave the handler.
        /// </summary>
        private void CheckAll_Checked(object sender, RoutedEventArgs e)
        {
            //this method is used to select all items in the list to place on a sheeets.
            try
            {
                var cartodata = vm;
                if (cartodata is null) return;
                if (cartodata.cartoSheets is null) return;

                foreach (var item in cartodata.cartoSheets)
                {
                    item.IsChecked = true;
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Unlike CheckAll_Checked there are no null checks here, so vm and vm.cartoSheets must
        /// both be set.
        /// </summary>
        private void CheckAll_Unchecked(object sender, RoutedEventArgs e)
        {
            //selecting all items in the list to not be added to a sheet
            var cartodata = vm;
            foreach (var item in cartodata.cartoSheets)
            {
                item.IsChecked = false;
            }
        }


        private void CheckBox_Indeterminate(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// UpdateSource pushes each box's current text through its binding so the binding's
        /// validation runs now; disableCreateDD reads Validation.HasError afterwards, so this order
        /// is what lets the button match the text.
        /// </summary>
        private void LABELS_Checked(object sender, RoutedEventArgs e)
        {
            //disable create button if textboxes are emty
            var be = LabelsTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();

            be = LabelsSuffixTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();


            be = LabelsPrefixTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();


            disableCreateDD();
        }

        /// <summary>
        /// UpdateTarget reloads each box from its bound source value, overwriting any typed text,
        /// before the Apply check runs again.
        /// </summary>
        private void LABELS_UnChecked(object sender, RoutedEventArgs e)
        {
            //update the textbox that is ignored
            var be = LabelsTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            be = LabelsSuffixTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            be = LabelsPrefixTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            disableCreateDD();
        }

        /// <summary>
        /// Same order as LABELS_Checked, for the gridline text and spacing boxes: push both through
        /// their bindings, then re-check the button.
        /// </summary>
        private void GRIDLINES_Checked(object sender, RoutedEventArgs e)
        {
            //disable the craete button if a textbox is empty

            var be = GridlinesTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();

            be = GridlinesSpacingTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();


            disableCreateDD();
        }

        /// <summary>
        /// Reloads both gridline boxes from their sources before the Apply check, as
        /// LABELS_UnChecked does for the label boxes.
        /// </summary>
        private void GRIDLINES_UnChecked(object sender, RoutedEventArgs e)
        {
            //update the texbox that is ignored
            var be = GridlinesTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            be = GridlinesSpacingTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            disableCreateDD();
        }

        /// <summary>
        /// Only the sheet number text box is pushed through its binding here before the check.
        /// </summary>
        private void SHEETNUMBER_Checked(object sender, RoutedEventArgs e)
        {
            //disable create button if the textobx is empty
            var be = SheetNumberTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();


            disableCreateDD();
        }

        /// <summary>
        /// Reloads the sheet number box from its source, then re-checks the button.
        /// </summary>
        private void SHEETNUMBER_UnChecked(object sender, RoutedEventArgs e)
        {
            //update the texbox that is checked
            var be = SheetNumberTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            disableCreateDD();
        }

        /// <summary>
        /// Pushes the index plan text and spacing boxes through their bindings so their errors are
        /// current for the check.
        /// </summary>
        private void INDEXPLAN_Checked(object sender, RoutedEventArgs e)
        {
            //update the index textboxes to disable create button if empty

            var be = IndexPlanTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();

            be = IndexPlanSpacingTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();


            disableCreateDD();
        }

        /// <summary>
        /// Reloads both index plan boxes from their sources before re-checking the button.
        /// </summary>
        private void INDEXPLAN_UnChecked(object sender, RoutedEventArgs e)
        {
            //update the texblx that is ignored
            var be = IndexPlanTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            be = IndexPlanSpacingTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            disableCreateDD();
        }

        /// <summary>
        /// Only the QR code text box is pushed through its binding before the check.
        /// </summary>
        private void QRCODE_Checked(object sender, RoutedEventArgs e)
        {
            //update the qrcode textboxes to disable craete button if empty

            var be = QrCodeTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be == null)
            {
            }
            else be.UpdateSource();


            disableCreateDD();
        }

        /// <summary>
        /// Reloads the QR code box from its source, then re-checks the button.
        /// </summary>
        private void QRCODE_UnChecked(object sender, RoutedEventArgs e)
        {
            //update the qrcode texbox that is ignored
            var be = QrCodeTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }

            disableCreateDD();
        }

        /// <summary>
        /// Enables Apply, then disables it if any of the nine text boxes listed below reports a
        /// validation error. All nine are checked on every call, whichever checkbox caused it, so
        /// unchecking labels while the gridline spacing box still has an error leaves the button
        /// disabled.
        /// </summary>
        private void disableCreateDD()
        {
            //enabling or disabling tthe create button according to certain conditions
            ApplyButton.IsEnabled = true;
            if (System.Windows.Controls.Validation.GetHasError(LabelsTextBox))
            {
                ApplyButton.IsEnabled = false;
            }

            if (System.Windows.Controls.Validation.GetHasError(SheetNumberTextBox))
            {
                ApplyButton.IsEnabled = false;
            }

            if (System.Windows.Controls.Validation.GetHasError(LabelsPrefixTextBox))
            {
                ApplyButton.IsEnabled = false;
            }

            if (System.Windows.Controls.Validation.GetHasError(LabelsSuffixTextBox))
            {
                ApplyButton.IsEnabled = false;
            }

            if (System.Windows.Controls.Validation.GetHasError(GridlinesTextBox))
            {
                ApplyButton.IsEnabled = false;
            }

            if (System.Windows.Controls.Validation.GetHasError(GridlinesSpacingTextBox))
            {
                ApplyButton.IsEnabled = false;
            }

            if (System.Windows.Controls.Validation.GetHasError(IndexPlanTextBox))
            {
                ApplyButton.IsEnabled = false;
            }

            if (System.Windows.Controls.Validation.GetHasError(IndexPlanSpacingTextBox))
            {
                ApplyButton.IsEnabled = false;
            }

            if (System.Windows.Controls.Validation.GetHasError(QrCodeTextBox))
            {
                ApplyButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Has the same body as the EventArgs overload of selectScaleBar_Click but takes mouse
        /// button event arguments; the two bodies must be kept in step.
        /// </summary>
        private void selectScaleBar_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var ScaleBarView = new ScaleBarView(false, vm.cartographyViewModel);

            vm.cartographyViewModel.Close =
                () => ScaleBarView.Close();
            var result = Doc.ShowModalWindow(this, ScaleBarView);
            if (vm.cartographyViewModel.SelectBtnClicked)
            {
                vm.scaleBarVM = ScaleBarView.vm;
                vm.cartographyViewModel.BarHeight =
                    200 / vm.TextSizeOnSheet;
            }
        }
    }
}
