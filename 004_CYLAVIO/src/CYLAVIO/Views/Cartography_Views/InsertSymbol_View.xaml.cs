using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Teigha.DatabaseServices;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using Application = LanlaZa.ApplicationServices.Application;
using Cursor = LanlaZa.EditorInput.Editor;
using Document = LanlaZa.ApplicationServices.Document;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for InsertSymbol_View.xaml
    /// </summary>
    public partial class InsertSymbol_View : Window
    {
        private SymbolPlacementViewModel Bootstrapper;

        public InsertSymbol_View()
        {
            InitializeComponent();

            // The view model must exist before it becomes the DataContext and before its close
            // callback is checked.
            Bootstrapper = new SymbolPlacementViewModel();

            // Every caption comes from the string table through the same formatter, so the markup
            // holds no literal text.
            Title = SlotHolder076.FormatValue(StringTable.Lookup(63748));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
            SymbolSelectorButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(63767));
            XLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(63786));
            YLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(63803));
            FirstRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(63820));
            SecondRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(63835));
            ThirdRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(63850));
            FourthRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(63865));
            FifthRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(63880));

            // Clearing first leaves each heading with exactly one bold run, even if this code runs
            // again.
            FirstLabelText.Inlines.Clear();
            FirstLabelText.Inlines.Add(new Run(SlotHolder076.FormatValue(StringTable.Lookup(63895))) { FontWeight = FontWeights.Bold });

            SecondLabelText.Inlines.Clear();
            SecondLabelText.Inlines.Add(new Run(SlotHolder076.FormatValue(StringTable.Lookup(63912))) { FontWeight = FontWeights.Bold });

            ThirdLabelText.Inlines.Clear();
            ThirdLabelText.Inlines.Add(new Run(SlotHolder076.FormatValue(StringTable.Lookup(63929))) { FontWeight = FontWeights.Bold });

            DataContext = Bootstrapper;

            // Only fill in the close callback when the view model has none, so the view model can
            // close this window; a callback it already holds is kept.
            if (Bootstrapper.DialogueReturn == null)
                Bootstrapper.DialogueReturn = new Action(Close);
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        void getDialogueResult_Click(object sender, EventArgs e)
        {
            // OK records the result on the view model; nothing here closes the window.
            Bootstrapper.DialogResult = true;
        }

        void SymbolSelector_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            PointSymbolView pointSelectView = new PointSymbolView("");
            bool? pointResult = this.ShowDialog(pointSelectView);

            // This tests only the selector's view model, not pointResult. The preview and
            // definition update whenever that view model exists, whatever the dialog returned.
            if (pointSelectView.vm != null)
            {
                ImageBrush pointBrush = new ImageBrush();
                // The preview is rendered from the active layer of the chosen definition.
                pointBrush.ImageSource = Convert.ToSystemBitmap(Graphics.BackgroundColorLayerGraphics(pointSelectView.vm.DefinitionView.ActiveLayer));
                SymbolImage.Source = pointBrush.ImageSource;

                /// Pass in the definition selected
                Bootstrapper.DefinitionView = pointSelectView.vm.DefinitionView;
            }
        }

        private void getRb_Click(object sender, EventArgs e)
        {
        }

        private void getEntity_Click(object sender, EventArgs e)
        {
            Document dwg = Application.DocumentManager.MdiActiveDocument;
            Cursor ed = dwg.Editor;
            Database db = dwg.Database;

            // The user interaction hands control to the drawing while the user picks. The finally
            // block disposes it on every path, including the early return on a failed pick and any
            // exception, so the dialog always comes back.
            EditorUserInteraction userInteraction = ed.StartUserInteraction(this);
            try
            {
                // Create a TypedValue array to define the filter criteria
                TypedValue[] acTypValAr = new TypedValue[1];
                acTypValAr.SetValue(new TypedValue((int)DxfCode.Start, "POINT"), 0);

                // Assign the filter criteria to a SelectionFilter object
                SelectionFilter acSelFtr = new SelectionFilter(acTypValAr);

                // Request for objects to be selected in the drawing area
                PromptEntityResult acSSPrompt = ed.GetEntity("\nSelect a  point");

                // If the prompt status is OK, objects were selected
                if (acSSPrompt.Status != PromptStatus.OK)
                {
                    return;
                }

                // getDistance returns 0 when the second prompt is cancelled, so a cancelled pick
                // still stores a distance of 0 in the view model.
                double SymbolDistFromBndry = getDistance(acSSPrompt.PickedPoint);

                Bootstrapper.SymbolDistFromBndry = SymbolDistFromBndry;

                Bootstrapper.Return_SymbolDist(acSSPrompt.PickedPoint);

                // End is reached only on the success path; the cancel and exception paths rely on
                // Dispose alone.
                userInteraction.End();
            }
            finally
            {
                if (userInteraction != null)
                    userInteraction.Dispose();
            }
        }

        double getDistance(Teigha.Geometry.Point3d ObjPoint)
        {
            Document dwg = Application.DocumentManager.MdiActiveDocument;
            Cursor ed = dwg.Editor;
            Database db = dwg.Database;

            // Request for the point to snap from from
            PromptPointResult pPtRes;
            PromptPointOptions pPtOpts = new PromptPointOptions("");

            // The base point draws a rubber band from the picked point while the user specifies
            // the line.
            pPtOpts.BasePoint = ObjPoint;

            // Prompt for the start point
            pPtOpts.Message = "\nSpecify line closest to Symbol: ";
            pPtRes = ed.GetPoint(pPtOpts);

            // Exit if the user presses ESC or cancels the command
            if (pPtRes.Status == PromptStatus.Cancel) return 0;

            // Point3d is a struct, so reassigning the parameter leaves the caller's picked point
            // unchanged.
            ObjPoint = pPtRes.Value;

            double SymbolDistFromBndry = Geometry.DistToRefEntity(ObjPoint, XYMeasureCalculator.Calculation.planar, true);

            return SymbolDistFromBndry;
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            OkButton.IsEnabled = false;

            if (XTextBox.IsNumberic())
            {
                OkButton.IsEnabled = false;
            }
            if (YTextBox.IsNumberic())
            {
                OkButton.IsEnabled = false;
            }
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var target = sender as ComboBox;
            // The border restyling applies only to lists with more than four items. It needs a
            // template with parts named "ToggleButton" and "Border", because FindName returns null
            // when a part is absent.
            if (target.Items.Count > 4)
            {
                var template = target.Template;
                var toggleButton = template.FindName("ToggleButton", target) as System.Windows.Controls.Primitives.ToggleButton;
                var toggleButtonTemplate = toggleButton.Template;
                var border = toggleButtonTemplate.FindName("Border", toggleButton) as Border;
                border.BorderBrush = new SolidColorBrush(Colors.LightGray);
                border.Background = new SolidColorBrush(Colors.White);
            }
        }
    }
}
