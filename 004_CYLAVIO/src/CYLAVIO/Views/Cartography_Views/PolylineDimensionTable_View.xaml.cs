/*
 * Backs a dialog for the settings of a polyline dimension table. The constructor fills every
 * label, checkbox and button text through LoadTexts, then creates a PolylineDimensionTable_VM and
 * binds it as the DataContext. The view model can close the window through CloseAction, which is
 * supplied only when the model has none. The close button closes the window directly, and combo
 * boxes with long lists get a fixed-height drop-down once loaded.
 */
using CYLAVIO.ViewModels.Cartography_VMs;
using Singletons;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for PolylineDimensionTable_View.xaml
    /// </summary>
    public partial class PolylineDimensionTable_View : Window
    {
        /// <summary>
        /// Private, unlike PointSymbolView's vm, so this window exposes no model to whoever opens
        /// it.
        /// </summary>
        private PolylineDimensionTable_VM _vm;
        public PolylineDimensionTable_View()
        {
            InitializeComponent();
            // LoadTexts runs right after InitializeComponent because it writes to named controls,
            // which exist only once the XAML has been loaded.
            LoadTexts();
            _vm = new PolylineDimensionTable_VM();
            this.DataContext = _vm;
            if (_vm.CloseAction == null) _vm.CloseAction = () => Close();
        }
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            // The threshold here is more than 10, so 11 items get a fixed 360 drop-down that
            // scrolls, while 10 items keep the default height.
            if (combo.Items.Count > 10)
            {
                ControlTemplate controlTemplate = combo.Template;
                ToggleButton togBtn = controlTemplate.FindName("toggleButton", combo) as ToggleButton;

                ControlTemplate controlTemplatePopUp = togBtn.Template;
                Border popUpBorder = controlTemplatePopUp.FindName("dropDownBorder", togBtn) as Border;

                popUpBorder.MinHeight = 360;
                popUpBorder.MaxHeight = 360;
            }
        }
        /// <summary>
        /// Each text comes from StringTable.Lookup passed through SlotHolder076.FormatValue, and
        /// the OK and Close buttons use the same keys as in PointSymbolView.
        /// </summary>
        private void LoadTexts()
        {
            this.Title = SlotHolder076.FormatValue(StringTable.Lookup(65715));
            HeaderLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(65740));
            DimensionLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(65763));
            UnitLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(65786));
            PrecisionLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(65809));
            ScaleLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(65832));
            StyleLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(65855));
            ShowLabelsCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(65878));
            ShowExtensionsCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(65901));
            UseDefaultCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(65924));
            ShowTotalCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(65947));
            ShowTextCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(65970));
            ShowArrowsCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(65993));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
        }
        private void Click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
