/*
 * A dialog that collects the settings for laying sheets along a path in a drawing and hands them
 * to the sheet aligner. The user supplies a picked polyline, a picked viewport (whose target,
 * height, aspect, twist and scale seed the view model), a color, paper dimensions and offsets.
 * Each pick runs inside a modal editor interaction, so the user can choose an entity in the
 * drawing while this window is open, and the result is stored on the one shared DdAlignVM. Preview
 * splits the path into sheets and draws their outlines and numbers in model space, while OK passes
 * the whole view model to SheetAligner.AlignSheets. Text-change handlers rerun the validation
 * checks that enable or disable the OK, preview and calculate buttons.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Windows;
using CYLAVIO.Models.Carto;
using CYLAVIO.Extensions;
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.Views.Cartography_Views;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.Cartography_Views
{
    public partial class DdAlignView : Window
    {
        /// <summary>
        /// The only view model, created in the constructor and set as DataContext, so XAML bindings
        /// and every handler here read and write the same state.
        /// </summary>
        private DdAlignVM viewModel;

        /// <summary>
        /// layouts and aligns go straight to DdAlignVM. All captions are filled from
        /// LanguageManager keys before the view model exists, so they do not depend on bindings.
        /// </summary>
        public DdAlignView(List<string> layouts, List<string> aligns)
        {
            InitializeComponent();
            this.Title = LanguageManager.GetString("DDALIGN_TITLE");
            okButton.Content = LanguageManager.GetString("DDALIGN_OK");
            closeButton.Content = LanguageManager.GetString("DDALIGN_CLOSE");
            headerLabel.Content = LanguageManager.GetString("DDALIGN_HEADER");
            firstComboLabel.Content = LanguageManager.GetString("DDALIGN_FIRST_COMBO");
            secondComboLabel.Content = LanguageManager.GetString("DDALIGN_SECOND_COMBO");
            firstOffsetLabel.Content = LanguageManager.GetString("DDALIGN_FIRST_OFFSET");
            secondOffsetLabel.Content = LanguageManager.GetString("DDALIGN_SECOND_OFFSET");
            thirdOffsetLabel.Content = LanguageManager.GetString("DDALIGN_THIRD_OFFSET");
            fourthOffsetLabel.Content = LanguageManager.GetString("DDALIGN_FOURTH_OFFSET");
            viewportLabel.Content = LanguageManager.GetString("DDALIGN_VIEWPORT");
            scaleLabel.Content = LanguageManager.GetString("DDALIGN_SCALE");
            // Clearing Inlines replaces any caption text from the XAML with one bold run holding
            // the localized string.
            firstPreviewText.Inlines.Clear();
            Run firstRun = new Run(LanguageManager.GetString("DDALIGN_FIRST_PREVIEW"));
            firstRun.FontWeight = FontWeights.Bold;
            firstPreviewText.Inlines.Add(firstRun);
            secondPreviewText.Inlines.Clear();
            Run secondRun = new Run(LanguageManager.GetString("DDALIGN_SECOND_PREVIEW"));
            secondRun.FontWeight = FontWeights.Bold;
            secondPreviewText.Inlines.Add(secondRun);
            viewModel = new DdAlignVM(layouts, aligns);
            this.DataContext = viewModel;
            // A CloseAction already supplied by the view model is kept, and only a missing one is
            // wired to close this window. This lets the view model close the dialog without
            // holding a reference to it.
            if (viewModel.CloseAction == null)
                viewModel.CloseAction = () => this.Close();
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // OK: lays the atlas sheets out along the picked path.
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // AlignSheets reads everything it needs from the view model. If it throws, Close is
            // never reached and the dialog stays open.
            Singletons.SheetAligner.AlignSheets(viewModel);
            this.Close();
        }

        private void getEntity_Click(object sender, EventArgs e)
        {
            // The interaction opened below is ended on both the cancel path and the success path,
            // and the finally block disposes it even if the pick throws.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;
            Teigha.DatabaseServices.Database database = doc.Database;
            EditorUserInteraction result = Application.UIManager.EnterModalInteraction(editor, this);
            try
            {
                Application.RefreshScreen(Application.DocumentManager.CurrentDocument, nameof(getEntity_Click));
                var entity = doc.Editor.GetEntity(LanguageManager.GetString("CHOOSE_POLYLINE"));
                // A cancelled or failed pick returns without touching PolylineId or LineId, so an
                // earlier selection stays in effect.
                if (entity.Status != LanlaZa.EditorInput.PromptStatus.OK)
                {
                    result.End(); return;
                }
                double length = CYLAVIO.Extensions.ObjectIdExtensions.getLengthOfPolyline(entity.ObjectId);
                // The path the sheets are laid along: the aligner reads it as PolylineId, the
                // preview as LineId.
                viewModel.PolylineId = viewModel.LineId = entity.ObjectId;
                result.End();
            }
            finally
            {
                result?.Dispose();
            }
        }

        private void getViewport_Click(object sender, EventArgs e)
        {
            // Copies the view of a picked viewport into the view model and then recalculates the
            // sheet formats. The viewport is only read.
            Document doc = Application.DocumentManager.MdiActiveDocument; Editor editor = doc.Editor;
            Teigha.DatabaseServices.Database database = doc.Database;
            EditorUserInteraction result = Application.UIManager.EnterModalInteraction(editor, this);
            try
            {
                Application.RefreshScreen(Application.DocumentManager.CurrentDocument, nameof(getViewport_Click));
                PromptEntityOptions viewports = new PromptEntityOptions("\n" + LanguageManager.GetString("CHOOSE_VIEWPORT"));
                viewports.SetRejectMessage("\n" + LanguageManager.GetString("ERR_NO_VIEWPORT_SELECTED"));
                // With exactMatch false, Viewport and any class derived from it are accepted.
                // Other entities are refused with the reject message above.
                viewports.AddAllowedClass(typeof(Teigha.DatabaseServices.Viewport), exactMatch: false);
                PromptEntityResult viewport_result =  doc.Editor.GetEntity(viewports);
                if (viewport_result.Status != LanlaZa.EditorInput.PromptStatus.OK)
                {
                    result.End(); return;
                }
                Teigha.DatabaseServices.ObjectId id = viewport_result.ObjectId;
                using (Teigha.DatabaseServices.Transaction acTrans = doc.Database.TransactionManager.StartTransaction())
                {
                    // Get the viewport entity
                    Teigha.DatabaseServices.Viewport acViewport = (Teigha.DatabaseServices.Viewport)acTrans.GetObject(id, Teigha.DatabaseServices.OpenMode.ForRead);
                    Teigha.Geometry.Point3d targetPoint = acViewport.ViewTarget;
                    double viewHeight = acViewport.ViewHeight;
                    double twistAngle = acViewport.TwistAngle;

                    // original_W and original_H receive the X and Y of the view target, and Lenght
                    // receives the view height in drawing units.
                    viewModel.original_W = targetPoint.X;
                    viewModel.original_H = targetPoint.Y;
                    viewModel.Lenght = viewHeight;
                    // The view's width in drawing units, from its height and the viewport's aspect.
                    viewModel.Width = viewHeight * acViewport.Width / acViewport.Height;
                    // The Width set above is the height scaled by the viewport's aspect: a view
                    // height of 200 in a viewport 300 wide and 150 high gives Width 400. The
                    // offset boxes show height and twist as text formatted with the current
                    // culture.
                    firstOffsetBox.Text = viewHeight.ToString();
                    secondOffsetBox.Text = twistAngle.ToString();
                    viewModel.ViewportId = id;

                    // The viewport's own paper-space height becomes the selected paper size text.
                    // A square viewport sets neither the landscape flag nor the portrait flag.
                    viewModel.SelectedPaperSize = acViewport.Height.ToString();
                    viewModel.PaperLandscape = acViewport.Width > acViewport.Height;
                    viewModel.PaperPortrait = acViewport.Width < acViewport.Height;
                    viewModel.Scale = acViewport.CustomScale;
                    // This is double division, so a PaperHeight of 0 yields an infinite or NaN
                    // ratio rather than an exception.
                    viewModel.PaperRatio = viewModel.PaperWidth / viewModel.PaperHeight;

                    viewModel.CalculFormats();
                    // Nothing was modified, so the commit only closes the read transaction.
                    acTrans.Commit();
                }
                result.End();
            }
            finally
            {
                result?.Dispose();
            }
        }

        private void Color_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog Nudialog = new ColorDialog();
            Button btn = sender as Button;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Teigha.DatabaseServices.Database database = doc.Database;
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            ColorDialog dialog = new ColorDialog();
            // Cancelling the dialog returns without changing the button, the view model or the
            // drawing.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            else if (dialog.Color.ColorMethod == Teigha.Colors.ColorMethod.ByColor)
            {
                if (dialog.Color.IsLayerZeroColor)
                    editor.WriteMessage(LanguageManager.GetString("NOT_ZERO"));
                else if (dialog.Color.IsByBlockColor)
                    editor.WriteMessage(LanguageManager.GetString("NOT_BLOCK"));
                else
                {
                    editor.WriteMessage(dialog.Color.Red.ToString() + ","
                        + dialog.Color.Green.ToString() + ","
                        + dialog.Color.Blue.ToString() + "\n");
                }
            }
            else
            {
                // For an indexed color, the packed integer returned by LookUpRgb is split into
                // bytes by masking and shifting. The bytes then color the button and set ColorText
                // and OldColor.
                short color = dialog.Color.ColorIndex;
                byte b = Convert.ToByte(color);
                int i = Teigha.Colors.EntityColor.LookUpRgb(b);
                long red = i & 0xFF;
                long green = (i >> 8) & 0xFF;
                long blue = i >> 16;
                editor.WriteMessage(blue.ToString() + "," + green.ToString() + "," + red.ToString() + "\n");
                Teigha.Colors.Color the_color = Teigha.Colors.Color.FromRgb(Convert.ToByte(blue), Convert.ToByte(green), Convert.ToByte(red));
                btn.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(Convert.ToByte(blue), Convert.ToByte(green), Convert.ToByte(red)));
                viewModel.ColorText = System.Windows.Media.Color.FromArgb(255, the_color.Red, the_color.Blue, the_color.Green).ToString();
                // OldColor is the color later given to every preview outline and sheet number.
                viewModel.OldColor = the_color;
                Application.DocumentManager.MdiActiveDocument.Editor.Regen();
            }
        }

        private void Calc_Sheets(object sender, RoutedEventArgs e)
        {
            // Calc_Sheets runs the same two steps that end a viewport pick, so paper sizes typed
            // by hand take effect without a new pick.
            viewModel.PaperRatio = viewModel.PaperWidth / viewModel.PaperHeight;
            viewModel.CalculFormats();
        }

        private void getModelPreview(object sender, RoutedEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;
            Teigha.DatabaseServices.Database database = doc.Database;
            // The document is locked because this handler writes entities into model space from a
            // window rather than from a command.
            using (DocumentLock loc = doc.LockDocument())
            {
                EditorUserInteraction result = Application.UIManager.EnterModalInteraction(editor, this);
                try
                {
                    Application.RefreshScreen(Application.DocumentManager.CurrentDocument, nameof(getModelPreview));
                    int twist = 0;
                    double longueur = viewModel.PaperWidth;
                    // Worked example: PaperWidth 420 and PaperHeight 297 give PaperRatio about
                    // 1.414, so hauteur is about 210. With Width 400 and Lenght 200, ht is about
                    // 1.905 and lg is about 0.952.
                    double hauteur = viewModel.PaperHeight / viewModel.PaperRatio;
                    double ht = viewModel.Width / hauteur;
                    double lg = viewModel.Lenght / hauteur;
                    // The sheets are split along LineId, so a polyline must already have been
                    // picked. Arguments go in the order lg, ht, longueur.
                    List<CartoAlignSheet> sheets = Singletons.SheetAligner.SplitAlongPolyline(viewModel.LineId, lg, ht, longueur);

                    using (Teigha.DatabaseServices.Transaction acTrans = database.TransactionManager.StartTransaction())
                    {
                        Teigha.DatabaseServices.BlockTable blockTable;
                        blockTable = acTrans.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;
                        // Model space is opened for write so the sheet outlines and number texts
                        // can be appended to it.
                        Teigha.DatabaseServices.BlockTableRecord blockTableRecord = acTrans.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;
                        foreach (CartoAlignSheet cartosheet in sheets)
                        {
                            // Each outline is appended and registered with the transaction before
                            // its using block ends.
                            using (Teigha.DatabaseServices.Polyline acPoly = cartosheet.basePolyline.getPolyline(true))
                            {
                                Teigha.DatabaseServices.ObjectId acPolyId = blockTableRecord.AppendEntity(acPoly);
                                acTrans.AddNewlyCreatedDBObject(acPoly, add: true);
                                acPoly.Layer = CYLAVIO.Settings.Layers.SheetsLayer;
                                acPoly.Color = viewModel.OldColor;
                                Teigha.DatabaseServices.DBText SheetNumberText = new Teigha.DatabaseServices.DBText();
                                SheetNumberText.TextString = cartosheet.sheetID.ToString();
                                SheetNumberText.Color = viewModel.OldColor;
                                SheetNumberText.Position = cartosheet.center;
                                // Text height scales with the drawing scale: a scale of 1000 gives
                                // a height of 2.
                                SheetNumberText.Height = viewModel.Scale / 500.0;
                                SheetNumberText.Layer = CYLAVIO.Settings.Layers.SheetsLayer;
                                Teigha.DatabaseServices.ObjectId dbText = blockTableRecord.AppendEntity(SheetNumberText);
                                acTrans.AddNewlyCreatedDBObject(SheetNumberText, add: true);
                                SheetNumberText.SetDatabaseDefaults(database);
                            }
                        }
                        // The regen puts the new outlines and numbers on screen before the prompt
                        // below.
                        editor.Regen();
                        // The prompt keeps the interaction open while the user looks at the
                        // preview. The transaction is never committed, so disposing it aborts it
                        // and the preview entities exist only until the prompt is answered.
                        PromptKeywordOptions pko = new PromptKeywordOptions("\n" + LanguageManager.GetString("ERR_ASK_FOR_NUMBER"));
                        PromptResult pr = editor.GetKeywords(pko);
                    }
                    result.End();
                }
                finally
                {
                    result?.Dispose();
                }
            }
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Restyles the drop-down toggle of an editable combo box that has at least one item,
            // finding the toggle and its root border by their template names. If the toggle is not
            // found, nothing changes.
            var cmbLayout = sender as ComboBox;
            if (cmbLayout.IsEditable)
            {
                if (cmbLayout.Items.Count > 0)
                {
                    ControlTemplate template = cmbLayout.Template;
                    ToggleButton popupToggleButton = template.FindName("PART_ToggleButton", cmbLayout) as ToggleButton;
                    if (popupToggleButton != null)
                    {
                        ControlTemplate template2 = popupToggleButton.Template;
                        Border border = template2.FindName("templateRoot", popupToggleButton) as Border;
                        border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 120, 215));
                        border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.SkyBlue);
                    }
                }
            }
        }

        private void getScaleFromVP(object sender, RoutedEventArgs e)
        {
            // ViewportId stays null until a viewport has been picked, and then the button does
            // nothing.
            if (!viewModel.ViewportId.IsNull)
            {
                viewModel.Scale = Singletons.SheetGridBuilder.GetViewportScale(viewModel.ViewportId);
                viewModel.CalculFormats();
            }
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The buttons reflect only this combo box's validation error, not the other checks in
            // VerifyTextBox.
            var cb = sender as ComboBox;
            okButton.IsEnabled = !Validation.GetHasError(cb);
            previewButton.IsEnabled = !Validation.GetHasError(cb);
        }

        private void PART_EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The buttons are switched on first so that VerifyTextBox can turn off any that fail.
            // Their state then reflects every check, not only the control just edited.
            okButton.IsEnabled = true;
            previewButton.IsEnabled = true;
            VerifyTextBox();
        }

        /// <summary>
        /// Each check can only disable OK and preview, so one failing control or an undefined view
        /// model is enough to block both. Only the calculate button is switched back on here,
        /// whenever PaperHeight is positive.
        /// </summary>
        private void VerifyTextBox()
        {
            if(Validation.GetHasError(firstOffsetBox))
            {
                okButton.IsEnabled = false;
                previewButton.IsEnabled = false;
            }
            if(Validation.GetHasError(secondOffsetBox))
            {
                okButton.IsEnabled = false;
                previewButton.IsEnabled = false;
            }
            if(Validation.GetHasError(thirdOffsetBox))
            {
                okButton.IsEnabled = false;
                previewButton.IsEnabled = false;
            }
            if (Validation.GetHasError(fourthOffsetBox))
            {
                okButton.IsEnabled = false;
                previewButton.IsEnabled = false;
            }
            if(Validation.GetHasError(layoutComboBox))
            {
                okButton.IsEnabled = false;
                previewButton.IsEnabled = false;
            }
            if(!viewModel.IsDefined)
            {
                okButton.IsEnabled = false;
                previewButton.IsEnabled = false;
            }
            // A non-positive PaperHeight blocks calculate and OK, because the ratio divides by it,
            // but it leaves preview enabled.
            if(viewModel.PaperHeight <= 0)
            {
                calcSheetsButton.IsEnabled = false;
                okButton.IsEnabled = false;
            }
            else
                calcSheetsButton.IsEnabled = true;
        }
    }
}
