/*
 * Dialog that builds a ShapeExportModel from the wkt string and UnitLANNODEX, makes it the data
 * context, and fills its captions and bold section headers from the string table through Text.
 * Picking polygons on screen passes the selection set to the model through GetPolygonFromSS. The
 * export button then asks for a .shp path, stores it on the same model and hands the model to
 * BlockAttributeExporter.ExportShapes. The constructor also gives the model a fallback ssSelector
 * that closes this window when none was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Singletons;
using CYLAVIO.Models;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.Export_Views
{
    public partial class Export_SHP_View : Window
    {
        private readonly ShapeExportModel vm;

        public Export_SHP_View(string wkt, UnitLANNODEX lannodex)
        {
            InitializeComponent();
            vm = new ShapeExportModel(wkt, lannodex);
            DataContext = vm;
            Title = Text(52848);

            AllShapesRadio.Content = Text(52875);
            SelectPointsRadio.Content = Text(52892);
            ExtentRadio.Content = Text(52909);
            IncludeLayerCheck.Content = Text(52926);
            IncludeColorCheck.Content = Text(52945);
            IncludeLineTypeCheck.Content = Text(52964);
            IncludeWeightCheck.Content = Text(52983);
            LayerOneCheck.Content = Text(53002);
            LayerTwoCheck.Content = Text(53021);
            LayerThreeCheck.Content = Text(53040);
            LayerFourCheck.Content = Text(53059);
            BlockOneCheck.Content = Text(53078);
            BlockTwoCheck.Content = Text(53097);
            BlockThreeCheck.Content = Text(53118);
            AttributeOneCheck.Content = Text(53139);
            AttributeTwoCheck.Content = Text(53160);
            AttributeThreeCheck.Content = Text(53181);
            AttributeFourCheck.Content = Text(53202);
            AttributeFiveCheck.Content = Text(53223);
            StatusLabel.Content = Text(53244);

            SetHeader(ExportOptionsText, Text(53263));
            SetHeader(LayersHeaderText, Text(53282));
            SetHeader(BlocksHeaderText, Text(53301));
            SetHeader(AttributesHeaderText, Text(53320));
            SetHeader(TitleText, Text(53339));

            ExportButton.Content = Text(33642);
            CloseButton.Content = Text(33653);

            // Only fills ssSelector when the model left it null, so a selector already set on the
            // model is kept; the fallback is this window's Close method.
            if (vm.ssSelector == null) vm.ssSelector = Close;
            ExportButton.Click += click_export;
        }

        /// <summary>
        /// Names the shapefile, then writes the objects picked on screen; the window binds none of
        /// the model's column options, so no extra columns are handed on.
        /// </summary>
        private void click_export(object sender, RoutedEventArgs e)
        {
            vm.FilePath = FileSavePathAsker.ShowSaveDialog("shp", "", Title);
            // An empty path ends the handler before ExportShapes runs, so nothing is written,
            // though FilePath has already been overwritten with the empty string.
            if (vm.FilePath == "") return;
            BlockAttributeExporter.ExportShapes(new List<CYLAVIO.Models.SHP.shpField>(), vm);
        }

        private static string Text(int id)
        {
            // Looks the id up in StringTable and passes the result through
            // SlotHolder076.FormatValue; each caption and header set in the constructor comes
            // through here.
            return SlotHolder076.FormatValue(StringTable.Lookup(id));
        }

        private static void SetHeader(TextBlock block, string text)
        {
            // Clearing first makes a repeated call replace the header text rather than append a
            // second bold run beside the old one.
            block.Inlines.Clear();
            Run run = new Run(text);
            run.FontWeight = FontWeights.Bold;
            block.Inlines.Add(run);
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SelectPoints_OnScreen(object sender, EventArgs e)
        {
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is ComboBox c)
            {
                // A combo box with no items keeps its template's own colours; only filled boxes
                // get the white background and light blue border.
                if (c.Items.Count > 0)
                {
                    // Runs on Loaded, when the control template has been applied, so the named
                    // toggle button and its TickBoxBorder part can be looked up inside it.
                    ToggleButton toggleButtonComboBox = c.Template.FindName("toggleButton", c) as ToggleButton;
                    if (toggleButtonComboBox != null)
                    {
                        Border tickBoxBorder = toggleButtonComboBox.Template.FindName("TickBoxBorder", toggleButtonComboBox) as Border;
                        tickBoxBorder.Background = new SolidColorBrush(ColourHelper.SPWhite());
                        tickBoxBorder.BorderBrush = new SolidColorBrush(ColourHelper.SPLightBlue());
                    }
                }
            }
        }

        private void SelectPoints_OnScreen(object sender, RoutedEventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var editor = doc.Editor;

            // The editor interaction is tied to this window and disposed by the using block; End
            // closes it explicitly first, after the prompt has returned.
            using (EditorUserInteraction inter = editor.StartUserInteraction(this))
            {
                SelectionSet ss = UserSelectionSetPrompter.SelectObjects("Select polygons to export.");
                if (ss != null)
                {
                    // A null or empty selection leaves the model untouched; only a set with at
                    // least one object reaches GetPolygonFromSS.
                    if (ss.Count > 0) vm.GetPolygonFromSS(ss);
                }
                inter.End();
            }
        }
    }
}
