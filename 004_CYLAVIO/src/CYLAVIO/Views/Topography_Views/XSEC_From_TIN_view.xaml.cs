/*
 * Code-behind for a window that builds cross-sections from an alignment and a surface. Both
 * constructors fill the labels, column headers and buttons from looked-up text and create a view
 * model from the same alignment and surface lists. They then feed those lists and a fixed list of
 * four section styles into the combo boxes. The export handlers store a save path and an export
 * flag on that view model. The export button then gathers section lines and triangle ids onto it
 * and hands it to CrossSectionBuilder.
 */
using Microsoft.Win32;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// Interaction logic for XSEC_From_TIN_view.xaml
    /// </summary>
    public partial class XSEC_From_TIN_view : Window
    {
        /// <summary>
        /// View model shared by every handler. It is built once in each constructor and also set as
        /// the DataContext, so bindings and handlers read and write the same object.
        /// </summary>
        private XSEC_From_TIN_VM _vm;

        #region Constrycters
        /// <summary>
        /// Takes the surfaces as plain strings, so the surface combo box holds strings, which
        /// exportButton_Click passes on as they are.
        /// </summary>
        public XSEC_From_TIN_view(List<string> alignments, List<string> Tins)
        {
            InitializeComponent();

            // Each lookup's result goes through SlotHolder076.FormatValue before it is shown. The
            // second constructor repeats the same ids for the same controls.
            alignmentLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43754));
            tinLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43771));
            fourthLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43788));
            fifthLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43805));
            sixthLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43822));
            thirdLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43839));
            firstLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(42719));
            firstRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(43856));
            secondRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(43871));
            thirdRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(43886));
            optionsGroup.Header = SlotHolder076.FormatValue(StringTable.Lookup(42825));

            // Clearing first leaves the summary with exactly one bold run, whatever the XAML put
            // there.
            summaryText.Inlines.Clear();
            Run summaryRun = new Run(SlotHolder076.FormatValue(StringTable.Lookup(43901)));
            summaryRun.FontWeight = FontWeights.Bold;
            summaryText.Inlines.Add(summaryRun);

            // Indexes 0 to 3 require the grid to define at least four columns, or the constructor
            // throws.
            resultsGrid.Columns[0].Header = SlotHolder076.FormatValue(StringTable.Lookup(43591));
            resultsGrid.Columns[1].Header = SlotHolder076.FormatValue(StringTable.Lookup(42848));
            resultsGrid.Columns[2].Header = SlotHolder076.FormatValue(StringTable.Lookup(42865));
            resultsGrid.Columns[3].Header = SlotHolder076.FormatValue(StringTable.Lookup(42882));

            exportCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(33591));
            exportButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            closeButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
            Title = SlotHolder076.FormatValue(StringTable.Lookup(34566));

            // The view model and the combo boxes get the same list instances, so both see the same
            // items.
            _vm = new XSEC_From_TIN_VM(alignments, Tins);
            DataContext = _vm;

            // Load combo box data from style info types.
            alignmentComboBox.ItemsSource = alignments;
            tinComboBox.ItemsSource = Tins;

            // Fixed set of four section styles, independent of the constructor arguments.
            List<string> sectyles = new List<string>();

            sectyles.Add("PlanFeature");
            sectyles.Add("ExistingGround");
            sectyles.Add("DesignGround");
            sectyles.Add("Datum");

            fieldComboBox.ItemsSource = sectyles;

            // Last() picks "Datum", the fourth entry, as the starting style.
            _vm.l_TN_Style = sectyles.Last<string>();

            // Close if something goes wrong
            if (_vm.Align == null)
                _vm.CloseAction = new Action(Close);

        }



        /// <summary>
        /// Same setup as the string overload, except the surfaces are TinDataset objects. The
        /// surface combo box then holds TinDataset items, and exportButton_Click reads drawingFile
        /// from them.
        /// </summary>
        public XSEC_From_TIN_view(List<string> alignments, List<TinDataset> Tins)
        {
            InitializeComponent();

            alignmentLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43754));
            tinLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43771));
            fourthLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43788));
            fifthLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43805));
            sixthLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43822));
            thirdLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43839));
            firstLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(42719));
            firstRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(43856));
            secondRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(43871));
            thirdRadioButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(43886));
            optionsGroup.Header = SlotHolder076.FormatValue(StringTable.Lookup(42825));

            summaryText.Inlines.Clear();
            Run summaryRun = new Run(SlotHolder076.FormatValue(StringTable.Lookup(43901)));
            summaryRun.FontWeight = FontWeights.Bold;
            summaryText.Inlines.Add(summaryRun);

            resultsGrid.Columns[0].Header = SlotHolder076.FormatValue(StringTable.Lookup(43591));
            resultsGrid.Columns[1].Header = SlotHolder076.FormatValue(StringTable.Lookup(42848));
            resultsGrid.Columns[2].Header = SlotHolder076.FormatValue(StringTable.Lookup(42865));
            resultsGrid.Columns[3].Header = SlotHolder076.FormatValue(StringTable.Lookup(42882));

            exportCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(33591));
            exportButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            closeButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
            Title = SlotHolder076.FormatValue(StringTable.Lookup(34566));

            _vm = new XSEC_From_TIN_VM(alignments, Tins);
            DataContext = _vm;

            // Load combo box data from style info types.
            alignmentComboBox.ItemsSource = alignments;
            tinComboBox.ItemsSource = Tins;

            List<string> sectyles = new List<string>();

            sectyles.Add("PlanFeature");
            sectyles.Add("ExistingGround");
            sectyles.Add("DesignGround");
            sectyles.Add("Datum");

            fieldComboBox.ItemsSource = sectyles;

            _vm.l_TN_Style = sectyles.Last<string>();

            // Close if something goes wrong
            if (_vm.Align == null)
                _vm.CloseAction = new Action(Close);
        }
        #endregion

        /// <summary>
        /// Closes the window for this view
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Styles the drop down border of combo boxes that hold more than a few items.
        /// </summary>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler must only be attached to ComboBox controls. Any other sender makes
            // comboBox null and the next line throws.
            ComboBox comboBox = sender as ComboBox;

            if (comboBox.HasItems)
            {
                // Only lists with five or more items are restyled. For example, the four-entry
                // style list is left alone, while a five-entry alignment list is restyled.
                if (comboBox.Items.Count > 4)
                {
                    var temp = comboBox.Template;
                    // Looks for a template part named "test". If it is missing or is not a
                    // ToggleButton, the method does nothing.
                    object templateChild = temp.FindName("test", comboBox);

                    if (templateChild is ToggleButton)
                    {
                        ControlTemplate dropTemplate = ((ToggleButton)templateChild).Template;

                        // Expects the toggle button's own template to contain an element named
                        // "DropDown" that is a Border.
                        Border dropdown = dropTemplate.FindName("DropDown", ((ToggleButton)templateChild)) as Border;

                        dropdown.BorderBrush = new SolidColorBrush(Colors.Gray);
                        dropdown.Background = new SolidColorBrush(Colors.White);
                    }
                }
            }
        }

        /// <summary>
        /// EventArgs overload: opens the save dialog every time, with no check-box test.
        /// </summary>
        private void Export_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Export Scaled Grid File";
            // A single filter entry that accepts all three extensions together.
            saveFileDialog.Filter = "GDAL Vector Files (*.csv; *.gpkg; *.shp)|*.csv;*.gpkg;*.shp";
            bool? result = saveFileDialog.ShowDialog();

            // A cancelled dialog clears ExportCSV but leaves any earlier CSVposPath on the view
            // model as it was.
            if (result ?? false)
            {
                _vm.CSVposPath = saveFileDialog.FileName;
                _vm.ExportCSV = true;
            }
            else
            {
                _vm.ExportCSV = false;
            }

            // The export button is enabled whether or not a file was chosen.
            exportButton.IsEnabled = true;
        }

        /// <summary>
        /// Sections the chosen alignment's section lines on the chosen surface's faces.
        /// </summary>
        private void exportButton_Click(object sender, RoutedEventArgs e)
        {
            // Section lines are fetched by alignment name. If the selection is not a string, null
            // is passed to GetSectionLines.
            _vm._XSECLINEs = CrossSectionBuilder.GetSectionLines(alignmentComboBox.SelectedItem as string);
            object tin = tinComboBox.SelectedItem;
            // The surface item may be a TinDataset, whose drawingFile is used, or a string, which
            // is used directly. This matches whichever constructor built the window. If a
            // TinDataset has a null drawingFile, the fallback "tin as string" yields null. The
            // returned ids are cast to ObjectId and copied into a list.
            _vm._TINIds = CYLAVIO.Helpers.TinMetadataHelper.getTriangleIdsByGUIDNoLock((tin as TinDataset)?.drawingFile ?? tin as string).Cast<Teigha.DatabaseServices.ObjectId>().ToList();
            // Runs only after both _XSECLINEs and _TINIds have been set. It receives the whole
            // view model, so the export path and flag set earlier go with it.
            CrossSectionBuilder.ExportCrossSections(_vm);
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text edit re-enables the export button. Nothing in the text is checked here.
            exportButton.IsEnabled = true;
        }

        private void LABEL_UnChecked(object sender, RoutedEventArgs e)
        {

        }

        private void LABEL_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Action for the export check box.
        /// </summary>
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Export Scaled Grid File";
            saveFileDialog.Filter = "GDAL Vector Files (*.csv; *.gpkg; *.shp)|*.csv;*.gpkg;*.shp";
            // Unticking the box gives false without showing a dialog. Only ticking it opens the
            // save dialog.
            bool? result = exportCheckBox.IsChecked == true ? saveFileDialog.ShowDialog() : false;

            // A cancelled or closed dialog returns null or false; both count as no file chosen,
            // as does unticking the box, which opens no dialog.
            if (result ?? false)
            {
                _vm.CSVposPath = saveFileDialog.FileName;
                _vm.ExportCSV = true;
            }
            else
            {
                // Unticks the box after a cancelled dialog, so the check mark matches ExportCSV.
                // For example, tick the box and cancel: the box ends unticked and ExportCSV is
                // false.
                exportCheckBox.IsChecked = false;
                _vm.ExportCSV = false;
            }

            // As in the other overload, the export button is enabled whichever branch ran.
            exportButton.IsEnabled = true;
        }

    }
}
