/*
 * Code-behind for a dialog that sets up sheets for an alignment atlas. It localizes its labels,
 * binds to a CreateAlignAtlasSheets_VM built from the given atlas names, and writes the user's
 * choices back into that view model. The location buttons switch to the view model's layout and
 * hand control to the drawing editor to pick a point, plus a second corner for the QR code and
 * index plan, then store coordinates and sizes on the view model. The scale bar and north arrow
 * buttons open modal pickers and copy their results only when the picker reports a confirmed
 * choice. Zoom shows one sheet's polyline in model space with its sheet ID beside it and keeps it
 * highlighted until the user answers a prompt.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.Views;
using CYLAVIO.Views.Cartography_Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Application = LanlaZa.ApplicationServices.Application;
using WinForms = System.Windows.Forms;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for CreateAlignAtlasSheets_View.xaml
    /// </summary>
    public partial class CreateAlignAtlasSheets_View : Window
    {
        /// <summary>
        /// Created in the constructor and used as the DataContext, so every handler below reads and
        /// writes the same state the XAML bindings show.
        /// </summary>
        private CreateAlignAtlasSheets_VM viewModel;
        public ObservableCollection<CartoAlignSheet> items = new ObservableCollection<CartoAlignSheet>();
        /// <summary>
        /// atlasNames goes straight to the view model; the window itself does nothing else with it.
        /// </summary>
        public CreateAlignAtlasSheets_View(List<string> atlasNames)
        {
            InitializeComponent();
            // Every caption comes from LanguageManager by key, so text changes belong in the
            // language resources, not here.
            Title = LanguageManager.GetString("CreateAlignAtlasSheets_Title");
            CreateButton.Content = LanguageManager.GetString("CreateAlignAtlasSheets_Create");
            CloseButton.Content = LanguageManager.GetString("CreateAlignAtlasSheets_Close");
            TitleLabel.Content = LanguageManager.GetString("CreateAlignAtlasSheets_Header");
            SheetNumberLabel.Content = LanguageManager.GetString("CreateAlignAtlasSheets_SheetNumber");
            PrefixLabel.Content = LanguageManager.GetString("CreateAlignAtlasSheets_Prefix");
            IndexPlanLabel.Content = LanguageManager.GetString("CreateAlignAtlasSheets_IndexPlan");
            QrCodeLabel.Content = LanguageManager.GetString("CreateAlignAtlasSheets_QrCode");
            NorthArrowLabel.Content = LanguageManager.GetString("CreateAlignAtlasSheets_NorthArrow");
            ScaleBarCheckBox.Content = LanguageManager.GetString("CreateAlignAtlasSheets_ScaleBarCheck");
            NorthArrowCheckBox.Content = LanguageManager.GetString("CreateAlignAtlasSheets_NorthArrowCheck");
            CheckAllCheckBox.Content = LanguageManager.GetString("CreateAlignAtlasSheets_CheckAll");
            PrefixCheckBox.Content = LanguageManager.GetString("CreateAlignAtlasSheets_PrefixCheck");
            QrCodeCheckBox.Content = LanguageManager.GetString("CreateAlignAtlasSheets_QrCodeCheck");

            // The view model must exist before DataContext is set, because the bindings resolve
            // against it as soon as it is assigned.
            viewModel = new CreateAlignAtlasSheets_VM(atlasNames);
            DataContext = viewModel;

            items = new ObservableCollection<CartoAlignSheet>();
            // After this line items refers to the view model's AlignSheets collection itself, so
            // changes through items and changes to the bound list are the same changes.
            items = viewModel.AlignSheets;
            // Close is attached only when no callback is already set, so a callback supplied
            // elsewhere is kept; with it the view model can close this window.
            if(viewModel.ViewCallback == null)
            {
                viewModel.ViewCallback = Close;
            }
        }

        // The sheet list's text box: no code reads what is typed in it.
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        // The sheet's Preview button: shows the atlas layout, as the location pickers do.
        private void LayoutPreview_Click(object sender, RoutedEventArgs e)
        {
            LayoutManager.Current.CurrentLayout = viewModel.LayoutName;
        }

        /// <summary>
        /// Closes the dialog without reading any input.
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Zoom_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the sheet's handle string; it is used both to resolve the
            // polyline and to find the matching CartoAlignSheet.
            var selectedButton = sender as Button;
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // Switch to model space so we see the sheet
            LayoutManager.Current.CurrentLayout = "Model";

            // Zooming happens before the document lock and transaction, so the view is already on
            // the sheet when it is highlighted.
            var id = Singletons.ObjectIdResolver.GetObjectId(selectedButton.Tag.ToString());
            Utils.ZoomToObject(id, 1.2);

            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Open the polyline
                    var line = (Polyline)tr.GetObject(id, OpenMode.ForRead);
                    // The block table and model space are opened for write because the sheet-ID
                    // text is appended to model space below.
                    BlockTable blockTable = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                    BlockTableRecord blockTableRecord = tr.GetObject(
                        blockTable[BlockTableRecord.ModelSpace],
                        OpenMode.ForWrite) as BlockTableRecord;

                    // Create a point on the line + apply transform
                    var lineExtents = line.GeometricExtents.MaxPoint;
                    var transform = ed.CurrentUserCoordinateSystem;
                    DBText text = new DBText();
                    // The first sheet whose handle equals the Tag supplies the ID text.
                    var sheetData = viewModel.AlignSheets.Where(i => i.handle == selectedButton.Tag.ToString()).FirstOrDefault();
                    var origin = text.Position;
                    origin = origin.TransformBy(transform);
                    var newText = text;
                    var info = sheetData.sheetID;
                    newText.TextString = info.ToString();
                    // Text height scales with the data-driven scale: a scale of 500 gives a height
                    // of 500 / 100 = 5.0 drawing units.
                    newText.Height = viewModel.DataDrivenScale / 100.0;
                    newText.Justify = AttachmentPoint.BaseLeft;
                    // The text is placed at the upper-right corner of the polyline's extents,
                    // flattened to Z = 0.
                    newText.Position = new Point3d(lineExtents.X, lineExtents.Y, 0.0);

                    // Add the text to model space
                    ObjectId blkRecId = blockTableRecord.AppendEntity(newText);
                    tr.AddNewlyCreatedDBObject(newText, true);

                    // AdjustAlignment runs after the entity is in the database, so the
                    // justification set above is applied to its position.
                    newText.AdjustAlignment(db);

                    // The highlight stays on while the editor waits for the keyword prompt, and is
                    // removed once any answer or cancel returns.
                    line.Highlight();

                    // Wait for the user before removing the highlight
                    PromptKeywordOptions pKeyOpts = new PromptKeywordOptions(LanguageManager.GetString("AC_GetWindow_Status_OriginPrompt"));
                    PromptResult pr = ed.GetKeywords(pKeyOpts);

                    line.Unhighlight();
                }
            }
        }

        /// <summary>
        /// Picks one point on the atlas layout and stores its X and Y as the sheet number's
        /// position; the Z value is dropped.
        /// </summary>
        private void getSheetNumberLocation_Click(object sender, EventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var db = doc.Database;
            // This user interaction is ended on every exit from the prompt and disposed in the
            // finally block, even when a prompt throws.
            EditorUserInteraction ui = ed.StartUserInteraction(this);
            try
            {
                // The layout is switched before prompting so the pick is made in the atlas
                // layout's coordinates.
                LayoutManager.Current.CurrentLayout = viewModel.LayoutName;
                PromptPointOptions pPtOpts = new PromptPointOptions(CYLAVIO.Util.Strings.CreateAlignAtlasSheetsView_SheetNumberLocation);
                PromptPointResult pPtRes = ed.GetPoint(pPtOpts);
                // Any status but OK, such as a cancel, leaves the stored position unchanged.
                if (pPtRes.Status != PromptStatus.OK)
                {
                    ui.End();
                    return;
                }
                Point3d sheetNoPosition = pPtRes.Value;
                viewModel.SheetNumberX = sheetNoPosition.X;
                viewModel.SheetNumberY = sheetNoPosition.Y;

                ui.End();
            }
            finally
            {
                if (ui != null)
                {
                    ui.Dispose();
                }
            }
        }
        /// <summary>
        /// Takes a first point and an opposite corner, and stores the lower-left corner plus the
        /// box width as the QR code's location and size.
        /// </summary>
        private void getQrCodeLocation_Click(object sender, EventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var db = doc.Database;
            EditorUserInteraction ui = ed.StartUserInteraction(this);
            try
            {
                LayoutManager.Current.CurrentLayout = viewModel.LayoutName;
                PromptPointOptions pPtOpts = new PromptPointOptions(CYLAVIO.Util.Strings.CreateAlignAtlasSheetsView_QrCodeLocation);
                PromptPointResult pPtRes = ed.GetPoint(pPtOpts);
                if (pPtRes.Status != PromptStatus.OK)
                {
                    ui.End();
                    return;
                }
                Point3d qrCodePosition = pPtRes.Value;
                PromptCornerOptions corOpt = new PromptCornerOptions(CYLAVIO.Util.Strings.CreateAlignAtlasSheetsView_QrCodeLocation_Destination, qrCodePosition);
                PromptPointResult corOptRes = ed.GetCorner(corOpt);
                if (corOptRes.Status != PromptStatus.OK) { ui.End(); return; }
                Point3d qrCodeDestination = corOptRes.Value;

                // An Extents3d built from both picks gives the lower-left corner whatever
                // direction the box was dragged.
                var northArrowExtends = new Extents3d();
                northArrowExtends.AddPoint(qrCodePosition);
                northArrowExtends.AddPoint(qrCodeDestination);

                var destination = northArrowExtends.MinPoint;
                viewModel.QRCodeLocationX = destination.X;
                viewModel.QRCodeLocationY = destination.Y;
                // Only the horizontal span sets the size, rounded to two decimals: a first point
                // at (10, 20) and a corner at (4, 26) give location (4, 20) and size 6.
                viewModel.QRCodeLocationSize = Math.Round(Math.Abs(qrCodeDestination.X - qrCodePosition.X), 2);

                ui.End();
            }
            finally
            {
                if (ui != null)
                {
                    ui.Dispose();
                }
            }
        }

        /// <summary>
        /// Defines the index plan box from two picks, and then marks the view model as having an
        /// index plan.
        /// </summary>
        private void getIndexPlanLocation_Click(object sender, EventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var db = doc.Database;
            EditorUserInteraction ui = ed.StartUserInteraction(this);
            try
            {
                LayoutManager.Current.CurrentLayout = viewModel.LayoutName;
                PromptPointOptions pPtOpts = new PromptPointOptions(CYLAVIO.Util.Strings.CreateAlignAtlasSheetsView_QrCodeLocation);
                PromptPointResult pPtRes = ed.GetPoint(pPtOpts);
                if (pPtRes.Status != PromptStatus.OK)
                {
                    ui.End();
                    return;
                }
                Point3d indexPlanPosition = pPtRes.Value;
                PromptCornerOptions corOpt = new PromptCornerOptions(CYLAVIO.Util.Strings.CreateAlignAtlasSheetsView_QrCodeLocation_Destination, indexPlanPosition);
                PromptPointResult corOptRes = ed.GetCorner(corOpt);
                if (corOptRes.Status != PromptStatus.OK) { ui.End(); return; }
                Point3d indexPlanDestination = corOptRes.Value;

                // Taking the smaller coordinate on each axis gives the lower-left corner; picks at
                // (10, 5) and (30, 2) give X = 10, Y = 2.
                viewModel.IndexPlanX = indexPlanPosition.X < indexPlanDestination.X ? indexPlanPosition.X : indexPlanDestination.X;
                viewModel.IndexPlanY = indexPlanPosition.Y < indexPlanDestination.Y ? indexPlanPosition.Y : indexPlanDestination.Y;
                viewModel.IndexPlanWidth = Math.Abs(indexPlanDestination.X - indexPlanPosition.X);
                // Only the picked width is kept; the height follows the atlas sheet's aspect
                // ratio, so a width of 20 on a sheet 400 wide and 300 high gives a height of 20 ×
                // 0.75 = 15.
                viewModel.IndexPlanHeight = viewModel.IndexPlanWidth * (viewModel.AtlasSheetHeight / viewModel.AtlasSheetWidth);

                // HasIndexPlan is set only after a full, successful pair of picks; a cancel at
                // either prompt leaves it as it was.
                viewModel.HasIndexPlan = true;
                ui.End();
            }
            finally
            {
                if (ui != null) { ui.Dispose(); }
            }
        }

        /// <summary>
        /// Stores the picked point as the scale bar position and recomputes the scale bar's factor
        /// from the current data-driven scale.
        /// </summary>
        private void getScaleBarLocation_Click(object sender, EventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var db = doc.Database;
            EditorUserInteraction ui = ed.StartUserInteraction(this);
            try
            {
                LayoutManager.Current.CurrentLayout = viewModel.LayoutName;
                PromptPointOptions pPtOpts = new PromptPointOptions(CYLAVIO.Util.Strings.CreateAlignAtlasSheetsView_SheetNumberLocation);
                PromptPointResult pPtRes = ed.GetPoint(pPtOpts);
                if (pPtRes.Status != PromptStatus.OK)
                {
                    ui.End();
                    return;
                }
                Point3d scaleBarPosition = pPtRes.Value;
                viewModel.ScaleBarX = scaleBarPosition.X;
                viewModel.ScaleBarY = scaleBarPosition.Y;
                // The factor is 1000 divided by the data-driven scale, so a scale of 500 gives
                // 2.0; a scale of 0 would make the division yield infinity.
                viewModel.ScaleBar.ScaleFactor = 1000.0 / viewModel.DataDrivenScale;

                ui.End();
            }
            finally
            {
                if (ui != null)
                {
                    ui.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens the scale bar picker modally over this window and copies its choice back only when
        /// its select button was used.
        /// </summary>
        private void selectScaleBar_Click(object sender, EventArgs e)
        {
            // The multiplier is reset to 1.0 before the picker opens, so the picker starts from
            // the base size.
            viewModel.ScaleBar.SizeMultiplier = 1.0;
            ScaleBarView scaleBarView = new ScaleBarView(true, viewModel.ScaleBar);
            // The picker's Close is handed to the shared scale bar object so that object can close
            // the dialog.
            viewModel.ScaleBar.Close = scaleBarView.Close;
            bool? result = Application.ShowModalWindow(this, scaleBarView);
            if (viewModel.ScaleBar.SelectBtnClicked)
            {
                // The factor is computed the same way as in the location picker, so both paths
                // leave the scale bar consistent with DataDrivenScale.
                viewModel.ScaleBarSettings = scaleBarView.vm;
                viewModel.ScaleBar.ScaleFactor = 1000.0 / viewModel.DataDrivenScale;
                viewModel.ScaleBar.SizeMultiplier = scaleBarView.vm.SizeMultiplier;
                viewModel.ScaleBar.ImageSource = scaleBarView.vm.ImageSource;
            }
        }

        /// <summary>
        /// Opens the north arrow picker and, only when it reports a confirmed choice, copies its
        /// source path, image and size into the view model's north arrow.
        /// </summary>
        private void selectNorthArrow_Click(object sender, RoutedEventArgs e)
        {
            NA_View northArrow = new NA_View(true);
            bool? result = Application.ShowModalWindow(this, northArrow);

            if (northArrow.nvm.IsConfirmed)
            {
                viewModel.NorthArrow.UrlSourcePath = northArrow.nvm.UrlSourcePath;
                viewModel.NorthArrow.ImageSource = northArrow.nvm.ImageSource;
                viewModel.NorthArrow.Size = northArrow.nvm.Size;
            }
        }

        /// <summary>
        /// The Create button is enabled while this text box has text and disabled when it is
        /// cleared.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txtBox = sender as TextBox;
            var button = CreateButton;
            button.IsEnabled = txtBox.Text.Length > 0 ? true : false;
        }

        /// <summary>
        /// Stores one picked point on the atlas layout as the north arrow's position, following the
        /// same prompt and cleanup pattern as the other location pickers.
        /// </summary>
        private void getNorthArrowLocation_Click(object sender, RoutedEventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var db = doc.Database;
            EditorUserInteraction ui = ed.StartUserInteraction(this);

            try
            {
                LayoutManager.Current.CurrentLayout = viewModel.LayoutName;
                PromptPointOptions pPtOpts = new PromptPointOptions(CYLAVIO.Util.Strings.CreateAlignAtlasSheetsView_NorthArrowStartPoint);
                PromptPointResult pPtRes = ed.GetPoint(pPtOpts);
                if (pPtRes.Status != PromptStatus.OK)
                {
                    ui.End();
                    return;
                }

                Point3d northArrowStart = pPtRes.Value;
                viewModel.NorthArrowX = northArrowStart.X;
                viewModel.NorthArrowY = northArrowStart.Y;

                ui.End();
            }
            finally
            {
                if (ui != null)
                {
                    ui.Dispose();
                }
            }
        }
        /// <summary>
        /// Searches the visual tree depth-first and returns the first element of type T below
        /// parent, checking each child before its own children, or null when none exists.
        /// </summary>
        private T GetChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child != null)
                    if (child is T)
                        return (T)child;
                T childOfChild = GetChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }
        /// <summary>
        /// Ticking the select-all box marks every sheet as selected.
        /// </summary>
        private void CheckAll_Checked(object sender, RoutedEventArgs e)
        {
            ToggleAllCheckboxes(true);
        }

        /// <summary>
        /// Sets isSelected on every sheet to the given value; if the view model or its sheet list
        /// is missing, or a NullReferenceException occurs, nothing more is changed.
        /// </summary>
        private void ToggleAllCheckboxes(bool value)
        {
            try
            {
                if (viewModel == null) return;
                if (viewModel.AlignSheets == null) return;
                foreach (var item in viewModel.AlignSheets)
                {
                    item.isSelected = value;
                }
            }
            catch (NullReferenceException) { }
        }

        /// <summary>
        /// Unticking the select-all box clears isSelected on every sheet.
        /// </summary>
        private void CheckAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (var item in viewModel.AlignSheets)
            {
                item.isSelected = false;
            }
        }

        /// <summary>
        /// Enables Create when any of the prefix, QR code, index plan or north arrow text boxes has
        /// text; this method only ever sets the button to enabled.
        /// </summary>
        private void UpdateCreateButtonState()
        {
            if (!string.IsNullOrEmpty(PrefixTextBox.Text))
            {
                CreateButton.IsEnabled = true;
            }
            if (!string.IsNullOrEmpty(QrCodeTextBox.Text))
            {
                CreateButton.IsEnabled = true;
            }

            if (!string.IsNullOrEmpty(IndexPlanTextBox.Text))
            {
                CreateButton.IsEnabled = true;
            }

            if (!string.IsNullOrEmpty(NorthArrowTextBox.Text))
            {
                CreateButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// The indeterminate state of the box runs no code, so the sheets keep their current
        /// selection.
        /// </summary>
        private void CheckBox_Indeterminate(object sender, RoutedEventArgs e)
        {

        }
    }
}
