/*
 * Builds a window around a list of XSection objects. The constructor sets every caption, wraps the
 * list in an XSectionViewModel used as DataContext, and wires the confirm button to
 * CrossSectionBuilder.PlaceSectionsAtPick with that same view model. The view model also carries
 * the chosen label corner and a close callback. The remaining handlers restyle a wide combo box
 * and allow confirming only while the points grid has rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using CYLAVIO.Models.Topography;
using Singletons;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// Interaction logic for XSEC_From_CSV_view.xaml
    /// </summary>
    public partial class XSEC_From_CSV_view : Window
    {
        XSectionViewModel vm;

        public XSEC_From_CSV_view(List<XSection> xsecs)
        {

            InitializeComponent();

            FirstFieldLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43070));
            SecondFieldLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43091));
            ThirdFieldLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43112));
            FourthFieldLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(43133));
            OptionOneRadio.Content = SlotHolder076.FormatValue(StringTable.Lookup(43154));
            OptionTwoRadio.Content = SlotHolder076.FormatValue(StringTable.Lookup(43173));
            OptionThreeRadio.Content = SlotHolder076.FormatValue(StringTable.Lookup(43192));
            ModeGroupBox.Header = SlotHolder076.FormatValue(StringTable.Lookup(42922));

            // Clearing first makes the message replace any inline text from the XAML rather than
            // append to it.
            FileInfoTextBlock.Inlines.Clear();
            Run fileInfoRun = new Run(SlotHolder076.FormatValue(StringTable.Lookup(43211)));
            fileInfoRun.Foreground = RedStatusBrushGetter.GetInstance();
            FileInfoTextBlock.Inlines.Add(fileInfoRun);

            StatusTextBlock.Inlines.Clear();
            Run statusRun = new Run(SlotHolder076.FormatValue(StringTable.Lookup(43232)));
            statusRun.Foreground = RedStatusBrushGetter.GetInstance();
            StatusTextBlock.Inlines.Add(statusRun);

            // Columns are picked by index, so the XAML column order must match these constants or
            // the header lands on the wrong column or the lookup is out of range.
            PointsDataGrid.Columns[ResourceConstants.GetConstant(29988)].Header = SlotHolder076.FormatValue(StringTable.Lookup(43253));
            PointsDataGrid.Columns[ResourceConstants.GetConstant(29992)].Header = SlotHolder076.FormatValue(StringTable.Lookup(43270));

            ConfirmButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));

            this.Title = SlotHolder076.FormatValue(StringTable.Lookup(43287));

            vm = new XSectionViewModel(xsecs);
            this.DataContext = vm;
            // The lambda reads the vm field when clicked, so placement always receives this
            // window's view model.
            ConfirmButton.Click += (s, e) => CrossSectionBuilder.PlaceSectionsAtPick(vm);

            var options = new List<string>
            {
                "Top LEFT",
                "Bottom LEFT",
                "Top RIGHT",
                "Bottom RIGHT",
            };
            ColumnComboBox.ItemsSource = options;
            // The default corner is the last entry, "Bottom RIGHT", written to the view model
            // directly.
            vm.labelPosition = options.Last();

            // A callback the view model already holds is kept; otherwise the view model can close
            // this window by invoking CloseAction.
            if (vm.CloseAction == null) { vm.CloseAction = Close; }
        }


        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            // Only combo boxes wider than 120 device-independent units get restyled.
            if (comboBox.ActualWidth > 120)
            {
                ControlTemplate comboBoxTemplate = comboBox.Template;
                // Relies on the template naming its parts "toggleButton" and "templateRoot".
                ToggleButton toggleButton = comboBoxTemplate.FindName("toggleButton", comboBox) as ToggleButton;
                ControlTemplate toggleButtonTemplate = toggleButton.Template;
                Border border = toggleButtonTemplate.FindName("templateRoot", toggleButton) as Border;

                border.CornerRadius = new CornerRadius(CYLAVIO.Helpers.Style_Helper.ButtonCornerRadius);
                border.Background = CYLAVIO.Helpers.Style_Helper.Background_01;
            }
        }

        private void LABEL_UnChecked(object sender, RoutedEventArgs e)
        {
        }

        private void LABEL_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // With zero grid rows Confirm is disabled whatever text was typed.
            ConfirmButton.IsEnabled = PointsDataGrid.Items.Count > 0;
        }
    }
}
