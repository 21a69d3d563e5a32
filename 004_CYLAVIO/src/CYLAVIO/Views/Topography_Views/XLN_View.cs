/*
 * Drives a WPF dialog that draws cross-section lines along a picked polyline in the active
 * drawing. The constructor sets the captions from LanguageManager and binds an AlignmentViewModel,
 * which is the shared state every handler reads or writes. getEntity_Click stores the picked
 * polyline's ObjectId and length on that model, and the colour buttons store entity and text
 * colours on it. getModelPreview then reads the id, chainage, interval, widths and colour to
 * sample sections and add Line entities inside an uncommitted transaction. The checkbox,
 * radio-button and text handlers push or reload bound text and set whether the Apply and Preview
 * buttons are enabled.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using Singletons;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Teigha.DatabaseServices;
using Application = LanlaZa.ApplicationServices.Application;
using ColorDialog = LanlaZa.Windows.ColorDialog;


//Contains controls for XLN Command

namespace CYLAVIO.Views.Topography_Views
{
    public partial class XLN_View : System.Windows.Window
    {

        /// <summary>
        /// The one view model is created in the constructor and used as the DataContext. It carries
        /// the picked polyline id, the colours and the numeric inputs between the handlers.
        /// </summary>
        private AlignmentViewModel _xLNModel;
        public XLN_View(List<CYLAVIO.Models.Topography.Alignment> alignNames)
        {
            // InitializeComponent must run first, because it creates every named control used
            // below.
            InitializeComponent();
            AlignLabel.Content = LanguageManager.GetString("Alignment_Name");
            StartLabel.Content = LanguageManager.GetString("Start");
            ElevationLabel.Content = LanguageManager.GetString("Elevation");
            VariableLabel.Content = LanguageManager.GetString("Variable_Offset");
            LabelLabel.Content = LanguageManager.GetString("Label_Name");
            EndLabel.Content = LanguageManager.GetString("End");
            OffsetLabel.Content = LanguageManager.GetString("Offset");
            FixLabel.Content = LanguageManager.GetString("Fix_Offset");
            WidthLabel.Content = LanguageManager.GetString("Width");
            TextLabel.Content = LanguageManager.GetString("Text_Height");
            FixRadioButton.Content = LanguageManager.GetString("Fixed");
            VariableRadioButton.Content = LanguageManager.GetString("Variable");
            LabelCheckBox.Content = LanguageManager.GetString("Label");
            ModelPreviewButton.Content = LanguageManager.GetString("Preview");
            Title = LanguageManager.GetString("Cross_Section");
            ApplyButton.Content = LanguageManager.GetString("Apply");
            CloseButton.Content = LanguageManager.GetString("Close");
            // The view model is built from the same alignment list that was passed to the window.
            _xLNModel = new AlignmentViewModel(alignNames);
            DataContext = _xLNModel;
            // Gives the view model a way to close this window. A CloseAction that already exists
            // is left in place.
            if (_xLNModel.CloseAction == null)
                _xLNModel.CloseAction = new Action(Close);
        }
        /// <summary>
        /// Closes the window directly, which is the same Close that CloseAction runs.
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Color_Click(object sender, RoutedEventArgs e)
        {
            // Picks an entity colour for the cross-section lines. It updates the button swatch,
            // colorBrush and acColor, which getModelPreview assigns to each preview line.
            ColorDialog dialog = new ColorDialog();
            // sender is the colour button itself, and its Background becomes the swatch.
            Button button = sender as Button;
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database db = acDoc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ColorDialog cd = new ColorDialog();
            // The dialog is modal. Any result other than OK leaves the button and the model
            // colours unchanged.
            if (cd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            // Only ACI (index) colours are stored. ByLayer and ByBlock choices are reported on the
            // command line, and any other colour is only echoed as its RGB values, leaving the
            // button and model untouched.
            if (!cd.Color.IsByAci)
            {
                if (cd.Color.IsByLayer)
                {
                    ed.WriteMessage("\nBYLAYER colors are not supported for layers!");
                }
                else if (cd.Color.IsByBlock)
                {
                    ed.WriteMessage("\nBYBLOCK colors are not supported for layers!");
                }
                else
                {
                    ed.WriteMessage(cd.Color.Red + "," + cd.Color.Green + "," + cd.Color.Blue + "\n");
                }
            }
            else
            {
                short lwcd = cd.Color.ColorIndex;
                // Convert.ToByte throws OverflowException for a value outside 0 to 255, so the
                // index must fit in one byte before the lookup.
                byte colorByte = Convert.ToByte(lwcd);
                // LookUpRgb returns the index's colour packed into one int, with blue in the low
                // byte, green in the next byte and red above them.
                int Acarc_AlFlt_Mask = Teigha.Colors.EntityColor.LookUpRgb(colorByte);
                // Worked example: a packed value of 0x00FF8000 gives B = 0x00 = 0, G = 0x80 = 128
                // and R = 0xFF = 255.
                long B = ((Acarc_AlFlt_Mask & 0x000000FF));
                long G = ((Acarc_AlFlt_Mask & 0x0000FF00) >> 8);
                // R takes every bit above the low 16. The later (byte) casts keep only the low
                // eight bits of each channel.
                long R = (Acarc_AlFlt_Mask >> 16);
                ed.WriteMessage(R + "," + G + "," + B + "\n");
                // The RGB triple is turned into a true colour, so the stored acColor is defined by
                // RGB rather than by the chosen index.
                Teigha.Colors.Color color = Teigha.Colors.Color.FromRgb((byte)R, (byte)G, (byte)B);
                // The WPF swatch is built from the same three bytes, so it matches the colour
                // stored on the model.
                button.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)R, (byte)G, (byte)B));
                // colorBrush and acColor are both set from the same Teigha colour, so
                // the bound value and the preview colour stay in step.
                _xLNModel.colorBrush = TeighaColorConverter.ToSolidColorBrush(color);
                _xLNModel.acColor = color;
                // Shows the command prompt again after the RGB message written above.
                ed.PostCommandPrompt();
            }
        }

        /// <summary>
        /// Uses the same ACI-to-RGB conversion as Color_Click, but for the label text colour. Any
        /// non-ACI choice is dropped with no message, and nothing changes.
        /// </summary>
        private void TextColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog dialog = new ColorDialog();
            Button button = sender as Button;
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            if (cd.Color.IsByAci)
            {
                short lwcd = cd.Color.ColorIndex;
                byte colorByte = Convert.ToByte(lwcd);
                int Acarc_AlFlt_Mask = Teigha.Colors.EntityColor.LookUpRgb(colorByte);
                long B = ((Acarc_AlFlt_Mask & 0x000000FF));
                long G = ((Acarc_AlFlt_Mask & 0x0000FF00) >> 8);
                long R = (Acarc_AlFlt_Mask >> 16);
                Teigha.Colors.Color color = Teigha.Colors.Color.FromRgb((byte)R, (byte)G, (byte)B);
                button.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)R, (byte)G, (byte)B));
                // colorTextBrush and acTextColor both come from one colour value, as in
                // Color_Click.
                _xLNModel.colorTextBrush = TeighaColorConverter.ToSolidColorBrush(color);
                _xLNModel.acTextColor = color;
            }
        }
        /// <summary>
        /// Every branch sets the same two states as the first two lines. After any edit, Apply ends
        /// enabled and Preview ends disabled, whatever the boxes contain.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            ApplyButton.IsEnabled = true;
            ModelPreviewButton.IsEnabled = false;
            if (Utils.IsNumber(EndTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(VariableTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(FixTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(TextValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(WidthTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(StartTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Draws the preview. It reads the polyline picked in getEntity_Click through _xLNModel.getPolygonId
        /// and places one Line in model space for each sampled section.
        /// </summary>
        private void getModelPreview(object sender, EventArgs e)
        {
            // The active document is read on each call, so the preview goes into whichever drawing
            // is current when the button is pressed.
            Document acDoc = Application.DocumentManager.MdiActiveDocument;//get the doc
            Editor ed = acDoc.Editor; //create an editor
            Database db = acDoc.Database; //create a database;
            // StartUserInteraction hands focus from this window to the drawing for the prompts
            // below. Disposing the returned object at the end of the using gives focus back, even
            // after an exception.
            using (EditorUserInteraction ui = ed.StartUserInteraction(this))
            {
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("Select Existing Boundary Polyline.");
                // Start chainage and interval come from the model, not from the text boxes, so
                // only values already pushed through the bindings are used.
                double sx = _xLNModel.startChainage;
                double sy = _xLNModel.Interval;
                // The polyline of the selected alignment, or the one picked in getEntity_Click.
                ObjectId id = _xLNModel.getPolygonId;
                string dwgname = Application.DocumentManager.MdiActiveDocument.Name;
                // Filled by whichever sampling mode is chosen. If the sampler returns no sections,
                // no Line is added.
                List<XSECLINE> xsecLines = new List<XSECLINE>();
                try
                {
                    // The document is locked because the database is written from a modeless
                    // window event rather than from a command.
                    using (DocumentLock dl = acDoc.LockDocument())
                    {
                        // This transaction is never committed, so disposing it aborts it. The Line
                        // entities appended below are removed from the database once the keyword
                        // prompt returns, which is what keeps them a preview.
                        using (Transaction acTrans = db.TransactionManager.StartTransaction())
                        {
                            BlockTable acBlkTbl = acTrans.GetObject
                                (db.BlockTableId, OpenMode.ForRead) as BlockTable;
                            // Model space is opened ForWrite because AppendEntity adds entities to
                            // it.
                            BlockTableRecord acBlkTblRec = acTrans.GetObject
                                    (acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                            // The direct cast requires getPolygonId to name a Polyline. Any other
                            // object throws InvalidCastException, which is not one of the
                            // exception types the catch below handles.
                            Polyline pLine = (Teigha.DatabaseServices.Polyline)acTrans.GetObject(id, OpenMode.ForRead);
                            // bFix is bound to the Fixed radio button. Both modes sample every
                            // interval from the start chainage, as the Apply command draws them.
                            if (_xLNModel.bFix == true)
                            {
                               // Fixed mode passes the interval, the single corridor width from
                               // the model and the start chainage.
                               xsecLines = CrossSectionDrawer.SampleSectionsByCount(pLine, sy, _xLNModel.CorrdorWidth, sx);
                            }
                            else
                            {
                                // Variable mode passes separate left and right widths instead of
                                // one corridor width.
                                double lx = _xLNModel.LeftWidth;
                                double rx = _xLNModel.RightWidth;
                               xsecLines = CrossSectionDrawer.SampleSectionsByRange(pLine, sy, lx, rx, sx);
                            }
                            foreach (XSECLINE line in xsecLines)
                            {
                                // Each XSECLINE is disposed once its From and To points have been
                                // copied into a Line.
                                using (XSECLINE ln = line)
                                {
                                    using (Line l = new Line(line.From, line.To))
                                    {
                                        // acColor holds the value set by Color_Click. Before any
                                        // colour is picked, it holds whatever the model starts
                                        // with.
                                        l.Color = _xLNModel.acColor;
                                        // AppendEntity and AddNewlyCreatedDBObject are called as a
                                        // pair so that the transaction tracks the new entity.
                                        ObjectId objId = acBlkTblRec.AppendEntity(l);
                                        acTrans.AddNewlyCreatedDBObject(l, true);

                                    }
                                }
                            }
                            ed.PostCommandPrompt();
                            // Waits on a keyword prompt while the uncommitted lines exist.
                            // Whatever the user answers, the result is not read, and the method
                            // goes on to dispose the transaction.
                            PromptKeywordOptions keyOpts = new PromptKeywordOptions("Press Enter to Escape");
                            PromptResult res = ed.GetKeywords(keyOpts);
                        }
                    }
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    // Only Teigha runtime exceptions are reported here. Other exception types
                    // leave the method, though the using blocks still dispose the lock, the
                    // transaction and the interaction.
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("Boundary Unsuccessful." + ex.Message);
                }
                // Ends the interaction explicitly on the normal path, before the using disposes
                // it.
                ui.End();
            }
        }

        /// <summary>
        /// Restyles a loaded ComboBox by reaching into its template. The template needs parts named
        /// toggleButton and templateRoot; otherwise FindName returns null and the property set
        /// throws.
        /// </summary>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = (sender as ComboBox);
            // A combo box with zero or one item keeps its default look.
            if (comboBox.Items.Count > 1)
            {
                ControlTemplate ct = comboBox.Template;

                var toggleButton = ct.FindName("toggleButton", comboBox) as System.Windows.Controls.Primitives.ToggleButton;
                ControlTemplate buttonTemplate = toggleButton.Template;
                // templateRoot is looked up in the toggle button's own template, one level below
                // the combo box's template.
                var border = buttonTemplate.FindName("templateRoot", toggleButton) as Border;
                border.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                border.BorderBrush = new SolidColorBrush(CYLAVIO.Helpers.Style_Helper.ButtonBorder);
            }
        }

        /// <summary>
        /// Runs when the label checkbox is cleared. Both label boxes reload from their bound
        /// values, and then the button states are recomputed.
        /// </summary>
        private void LABEL_UnChecked(object sender, RoutedEventArgs e)
        {
            // UpdateTarget copies the bound source value back into the TextBox, replacing any text
            // not yet pushed to the model.
            var labelpanel = TextValueTextBox.GetBindingExpression(TextBox.TextProperty);
            labelpanel?.UpdateTarget();
            bool ppanel = !Utils.IsNumber(TextValueTextBox);
            var labelvariable = LabelValueTextBox.GetBindingExpression(TextBox.TextProperty);
            labelvariable?.UpdateTarget();
            bool vPanel = !Utils.IsNumber(LabelValueTextBox);


            // Apply starts disabled and turns on if any of the checked boxes holds a number;
            // StartTextBox is not among them. Preview is only ever set to false here.
            ApplyButton.IsEnabled = false;

            if (Utils.IsNumber(TextValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(WidthTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(VariableTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(FixTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(EndTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Mirrors LABEL_UnChecked, except that the label boxes' text is pushed to the model with
        /// UpdateSource instead of being reloaded.
        /// </summary>
        private void LABEL_Checked(object sender, RoutedEventArgs e)
        {
            var labelvariable = LabelValueTextBox.GetBindingExpression(TextBox.TextProperty);
            labelvariable?.UpdateSource();
            var labelpanel = TextValueTextBox.GetBindingExpression(TextBox.TextProperty);
            labelpanel?.UpdateSource();

            // Both buttons start disabled. Apply is enabled as soon as one listed box passes
            // Utils.IsNumber, and Preview stays disabled in every branch.
            ApplyButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;

            if (Utils.IsNumber(TextValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(VariableTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(FixTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(WidthTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(EndTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Must run before getModelPreview, which reads the getPolygonId stored here.
        /// </summary>
        private void getEntity_Click(object sender, EventArgs e)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;//get the doc
            Editor ed = acDoc.Editor; //create an editor
            Database db = acDoc.Database; //create a database;
            // Focus moves to the drawing for the pick and returns to this window when the using
            // ends.
            using (EditorUserInteraction ui = ed.StartUserInteraction(this))
            {
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("Select Existing Boundary Polyline.");
                // Select polyline
                PromptEntityOptions enOpts = new PromptEntityOptions("\nSelect Design Profile Line");
                enOpts.SetRejectMessage("\nNot Polyline. Try Again.");
                // Passing false for exact match also accepts classes derived from Polyline. Other
                // entities get the reject message, and the prompt repeats.
                enOpts.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline), false);
                PromptEntityResult enRes = ed.GetEntity(enOpts);
                // Only a Cancel status leaves early. Otherwise the picked id is measured and kept.
                if (enRes.Status == PromptStatus.Cancel) return;
                // The length is read through getLengthOfPolyline, which opens the id in the
                // working database.
                Double sy = getLengthOfPolyline(enRes.ObjectId);
                _xLNModel.lengthOfAlignment1 = sy;
                // Overwrites any earlier pick, so the latest selection is the one previewed.
                _xLNModel.getPolygonId = enRes.ObjectId;
                ui.End();
            }
        }

        /// <summary>
        /// When fixed mode is turned off, reloads the fixed-offset box from the model and then
        /// applies the same Apply/Preview rule as the other handlers.
        /// </summary>
        private void Fix_UnChecked(object sender, RoutedEventArgs e)
        {
            var fixOffset = FixTextBox.GetBindingExpression(TextBox.TextProperty);
            fixOffset?.UpdateTarget();
            bool fxOffset = !Utils.IsNumber(FixTextBox);

            ApplyButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;

            if (Utils.IsNumber(TextValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(VariableTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(FixTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(WidthTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(EndTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// When variable mode is chosen, pushes the text of the variable-offset box and
        /// LabelTextBox to the model, so the model holds the typed values.
        /// </summary>
        private void Variable_Checked(object sender, RoutedEventArgs e)
        {
            var variable41 = VariableTextBox.GetBindingExpression(TextBox.TextProperty);
            variable41?.UpdateSource();
            var variable33 = LabelTextBox.GetBindingExpression(TextBox.TextProperty);
            variable33?.UpdateSource();

            // The same button rule as the other handlers: Apply is on if any listed box is
            // numeric, and Preview stays off.
            ApplyButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
            if (Utils.IsNumber(TextValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(VariableTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(FixTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(WidthTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(EndTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// The reverse of Variable_Checked: both boxes reload their text from the model.
        /// </summary>
        private void Variable_UnChecked(object sender, RoutedEventArgs e)
        {
            var variable41 = VariableTextBox.GetBindingExpression(TextBox.TextProperty);
            variable41?.UpdateTarget();
            bool v41 = !Utils.IsNumber(VariableTextBox);
            var variable33 = LabelTextBox.GetBindingExpression(TextBox.TextProperty);
            variable33?.UpdateTarget();
            bool v33 = !Utils.IsNumber(LabelTextBox);

            ApplyButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;

            if (Utils.IsNumber(TextValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(VariableTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(FixTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(WidthTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(EndTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// When fixed mode is chosen, pushes the fixed-offset text to the model before the buttons
        /// are recomputed.
        /// </summary>
        private void Fix_Checked(object sender, RoutedEventArgs e)
        {
            var fixOffset = FixTextBox.GetBindingExpression(TextBox.TextProperty);
            fixOffset?.UpdateSource();

            ApplyButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
            if (Utils.IsNumber(TextValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelValueTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(LabelTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(VariableTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(FixTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(WidthTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
            if (Utils.IsNumber(EndTextBox))
            {
                ApplyButton.IsEnabled = true;
                ModelPreviewButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// query to get length of polyline
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static double getLengthOfPolyline(ObjectId id)
        {
            // The seed is only a starting value. A failure in GetObject or the cast throws, so any
            // returned value is the polyline's length.
            double result = Double.MaxValue;
            // Uses WorkingDatabase rather than the active document's Database, which the click
            // handlers use.
            Database db = HostApplicationServices.WorkingDatabase;
            // Read-only use: the transaction is disposed without Commit, which aborts it with
            // nothing changed.
            using (Teigha.DatabaseServices.Transaction t = db.TransactionManager.StartTransaction())
            {
                // Length is the total curve length over all segments, arc segments included.
                Polyline pline = (Polyline)t.GetObject(id, OpenMode.ForRead);
                result = pline.Length;
            }
            return result;
        }

        private void getEntity_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
