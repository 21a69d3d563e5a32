/*
 * Code-behind for a WPF window that sets up a cross-section contours dialog and passes user
 * choices to an XSEC_Cont_VM view model. The constructor fills the label and text captions and
 * calls CrossSectionBuilder for every section line of every alignment from CrossSectionDrawer. It
 * then creates the view model, makes it the DataContext, and wires the Export button to
 * CrossSectionBuilder.DrawCrossSections. The event handlers copy the list box selection, the save
 * path and the export flag into that view model. One handler also recolours the combo box's inner
 * border after it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Microsoft.Win32;
using Singletons;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// Interaction logic for XSEC_Cont_View.xaml
    /// </summary>
    public partial class XSEC_Cont_View
    {
        /// <summary>
        /// Created once in the constructor and shared by every handler below, so handlers that fire
        /// before it is assigned would find it null.
        /// </summary>
        private readonly XSEC_Cont_VM XConts_vm;


        public XSEC_Cont_View(List<Alignment> alignNames, bool Lines3D = false)
        {
            InitializeComponent();
            AlignmentLabel.Content = "Alignment:";
            StartLabel.Content = "Start chainage:";
            EndLabel.Content = "End chainage:";
            StepLabel.Content = "Interval:";
            LengthLabel.Content = "Search length:";
            RightLabel.Content = "Second alignment:";
            Option1RadioButton.Content = "Option 1";
            Option2RadioButton.Content = "Option 2";
            Option3RadioButton.Content = "Option 3";

            SetText(OutputText, "Select the data and options that you want to include in the text file" +
                                ". And otherwise output to KML.(Running this tool will zoom to an extent show all)");
            SetText(ResultText, "Maximum Point Locater:");
            SetText(SummaryText,
                "1: Elevation of maximum point the specified distance from the maximum chainage;" + Environment.NewLine +
                "2: Maximum distance of search is half the the overall length of alignment;" + Environment.NewLine +
                "3: Initially search equal number points in each quarter of the search space and save" + Environment.NewLine +
                "4: Assign quarter with maximum elevation as search space hence splitting search space into quarters" + Environment.NewLine +
                "5: Repeat steps 3 and 4 one till half the specified distance of search is reached.");

            ExportButton.Content = "Export";
            CloseButton.Content = "Close";
            ExportCheckBox.Content = "Export to file";

            LinesDataGrid.Columns[0].Header = "Name";
            LinesDataGrid.Columns[1].Header = "Chainage";
            LinesDataGrid.Columns[2].Header = "Elevation";

            Title = "Cross Section Contours";

            // When Lines3D is true the title stays the same and the OutputText message is
            // replaced, because SetText clears what was there before.
            if (Lines3D)
            {
                Title = "Cross Section Contours";
                SetText(OutputText, "Note: It is advised that only lines which pass through the DTM are used");
            }

            var Alignlist = CrossSectionDrawer.GetAlignments();

            foreach (var AL in Alignlist)
            {
                var XL = CrossSectionBuilder.GetSectionLines(AL.Name);

                foreach (var AL1 in XL)
                {
                    // The using block disposes each section line once MeasureAlignmentOffset
                    // returns, so these objects must not be used again after the loop.
                    using (var AL2 = AL1)
                    {
                        CrossSectionBuilder.MeasureAlignmentOffset(AL1.oid, AL);
                    }
                }
            }

            XConts_vm = new XSEC_Cont_VM(alignNames, Lines3D);
            DataContext = XConts_vm;
            ExportButton.Click += (s, e) => CrossSectionBuilder.DrawCrossSections(XConts_vm);

            var Comboboxes = new List<string>();
            Comboboxes.Add("None");
            Comboboxes.Add("MAXV");
            Comboboxes.Add("MAXZ");
            Comboboxes.Add("ALL");
            var cbContents = Comboboxes;

            ScaleComboBox.ItemsSource = cbContents;
            // Preselects the last option, "ALL", in the view model, so adding options to the list
            // changes this default.
            XConts_vm.M_P_F_O = cbContents.Last();

            // Gives the view model a way to close this window, but only if it does not already
            // have one.
            if (XConts_vm.OpenView == null) XConts_vm.OpenView = Close;
        }

        /// <summary>
        /// Replaces all existing inlines with a single bold run, so calling it twice leaves only
        /// the second text.
        /// </summary>
        private static void SetText(TextBlock block, string text)
        {
            block.Inlines.Clear();
            var run = new Run(text);
            run.FontWeight = FontWeights.Bold;
            block.Inlines.Add(run);
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void lstBox_OnSelectionChanged(
            object sender,
            SelectionChangedEventArgs e)
        {
            var itms = ((ListBox)sender).SelectedItems;
            // Cast<string> throws InvalidCastException if any selected item is not a string, so
            // the list box must be bound to strings.
            XConts_vm.SelectedAlignment = itms.Cast<string>().ToList();
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog();
            dlg.DefaultExt = ".csv";
            dlg.Filter = "CSV (Comma delimited)(*.csv)|*.csv|KML file(*.kml)|*.kml";
            // The save dialog opens before the checkbox is read, so it appears even when export is
            // being turned off.
            var result = dlg.ShowDialog();
            // Unticking the box turns the export off; ticking it exports to the file chosen.
            if (ExportCheckBox.IsChecked != true)
            {
                XConts_vm.IsChecked = false;
            }
            else
            {
                if (result == true)
                {
                    XConts_vm.SavePath = dlg.FileName;
                    XConts_vm.IsChecked = true;
                }
                else
                {
                    // Cancelling the dialog unticks the box again, keeping the checkbox and the
                    // view model's IsChecked in agreement.
                    ExportCheckBox.IsChecked = false;
                    XConts_vm.IsChecked = !true;
                }

                ExportButton.IsEnabled = !false;
            }
        }

        private void ComboBox_Loaded(
            object sender,
            RoutedEventArgs e
        )
        {
            var cb = sender as ComboBox;
            // Combo boxes with no items are left with their default look.
            if (cb.Items.Count > 0)
            {
                var template = cb.Template;
                // Looks up the named parts "toggleButton" in the ComboBox template and
                // "templateRoot" in the toggle button's template. The null-conditional calls skip
                // the recolouring if the template lacks either part.
                var toggleButton =
                    template.FindName("toggleButton", cb) as
                        ToggleButton;
                var template1 = toggleButton?.Template;
                var border = template1?.FindName("templateRoot", toggleButton) as
                    Border;
                border?.SetValue(BackgroundProperty,
                    System.Windows.Media.Brushes.Lavender);
                border?.SetValue(BorderBrushProperty,
                    System.Windows.Media.Brushes.LightSkyBlue);
            }
        }
    }
}
