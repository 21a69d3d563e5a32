/*
 * Window for choosing GeoTiff export settings over the given TIN datasets: it passes its texts
 * through SlotHolder076.FormatValue, binds an Export_Geotiff_VM as DataContext and gives that view
 * model an action that closes the window. It also recolours tall combo boxes once loaded and opens
 * an options popup shifted left of its anchor.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using CYLAVIO.ViewModels.Export_VMs;
using CYLAVIO.Models.Topography;
using Singletons;

namespace CYLAVIO.Views.Export_Views
{
    /// <summary>
    /// Логика взаимодействия для Export_Geotiff_View.xaml
    /// </summary>
    public partial class Export_Geotiff_View : Window
    {
        private Export_Geotiff_VM _vm;
        public Export_Geotiff_View(List<TinDataset> tinNames)
        {
            InitializeComponent();
            ExportButton.Content = SlotHolder076.FormatValue("Экспорт");
            CloseButton.Content = SlotHolder076.FormatValue("Закрыть");
            TitleLabel.Content = SlotHolder076.FormatValue("Экспорт в GeoTiff");
            StatusLabel.Content = SlotHolder076.FormatValue("Выбор параметров экспорта");
            Title = SlotHolder076.FormatValue("Экспорт GeoTiff");
            _vm = new Export_Geotiff_VM(tinNames);
            DataContext = _vm;

            // The action is set only when the view model left it null, so one already assigned in
            // the view model's constructor is kept.
            if (_vm.OpenWindowCommand is null) _vm.OpenWindowCommand = new Action(Close);
        }
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Only boxes taller than 20 units are recoloured; the lookup depends on the template
            // having parts named toggleButton and templateRoot.
            if (comboBox.ActualHeight > 20)
            {
                var template = comboBox.Template;
                var toggleButton = template.FindName("toggleButton", comboBox) as
                    System.Windows.Controls.Primitives.ToggleButton;
                var toggleButtonTemplate = toggleButton.Template;
                var border = toggleButtonTemplate.FindName("templateRoot", toggleButton) as Border;
                border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkCyan);
                border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightCyan);
            }
        }
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            double popupWidth = 420;
            // The offset is a bit under half the assumed popup width: -420 / 2.1 = -200, moving
            // the popup 200 units left.
            OptionsPopup.HorizontalOffset = -popupWidth / 2.1;
            OptionsPopup.IsOpen = true;
        }
    }
}
