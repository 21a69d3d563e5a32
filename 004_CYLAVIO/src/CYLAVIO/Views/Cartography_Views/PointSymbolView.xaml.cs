/*
 * Backs a dialog for choosing or editing a point symbol. Each constructor builds a PointSymbolVM,
 * either empty, from a code string or from an existing PointSymbol, and makes it the DataContext.
 * It fills the window's texts from StringTable lookups passed through SlotHolder076.FormatValue.
 * The view model can close the window through CloseAction, which the view supplies only when the
 * model has none. Confirming with OK sets DialogResult and records the outcome in the model's Res.
 */
using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;
using Singletons;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CYLAVIO.Views.Cartography_Views
{
    public partial class PointSymbolView : Window
    {
        /// <summary>
        /// Public, so after the dialog closes the opener can still reach the model, including Res.
        /// </summary>
        public PointSymbolVM vm;
        public PointSymbolView()
        {
            InitializeComponent();
            vm = new PointSymbolVM();
            this.DataContext = vm;
            this.Title = SlotHolder076.FormatValue(StringTable.Lookup(61843));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
            TitleText.Text = SlotHolder076.FormatValue(StringTable.Lookup(65692));
            // A close callback is filled in only when the view model has none, so the model can
            // close this window without holding a reference to it.
            if (vm.CloseAction == null) vm.CloseAction = () => Close();
        }
        public PointSymbolView(string code)
        {
            InitializeComponent();
            this.Title = SlotHolder076.FormatValue(StringTable.Lookup(61843));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
            TitleText.Text = SlotHolder076.FormatValue(StringTable.Lookup(65692));
            vm = new PointSymbolVM(code);
            this.DataContext = vm;
            if (vm.CloseAction == null) vm.CloseAction = () => Close();
        }
        public PointSymbolView(CYLAVIO.Models.Carto.PointSymbol ps)
        {
            InitializeComponent();
            this.Title = SlotHolder076.FormatValue(StringTable.Lookup(61843));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
            TitleText.Text = SlotHolder076.FormatValue(StringTable.Lookup(65692));
            vm = new PointSymbolVM(ps);
            this.DataContext = vm;
            if (vm.CloseAction == null) vm.CloseAction = () => Close();
        }
        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A new category rebuilds the view model's list of that category's symbols (the assigned value is ignored).
        /// </summary>
        private void selectChange(object sender, RoutedEventArgs e)
        {
            vm.getSelectedCategorySymbols = null;
        }
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            // More than 9 items, for example 10, pins the drop-down at 360 so it scrolls, while 9
            // or fewer keep the default height. Running in Loaded means the template is already
            // applied, so FindName can find its parts.
            if (combo.Items.Count > 9)
            {
                ControlTemplate controlTemplate = combo.Template;
                // This relies on the ComboBox template naming its ToggleButton "toggleButton" and
                // on that button's template holding a Border named "dropDownBorder".
                ToggleButton togBtn = controlTemplate.FindName("toggleButton", combo) as ToggleButton;

                ControlTemplate controlTemplatePopUp = togBtn.Template;
                Border popUpBorder = controlTemplatePopUp.FindName("dropDownBorder", togBtn) as Border;

                popUpBorder.MinHeight = 360;
                popUpBorder.MaxHeight = 360;
            }
        }
        /// <summary>
        /// The window must be shown with ShowDialog, because setting DialogResult there also closes
        /// it, which is why no Close call follows.
        /// </summary>
        private void getDialogueResult_Click(object sender, EventArgs e)
        {
            // OK confirms: the dialog closes with true, and the view model records it in Res.
            this.DialogResult = true;
            vm.Res = this.DialogResult != null && this.DialogResult == true;
        }
    }
}
