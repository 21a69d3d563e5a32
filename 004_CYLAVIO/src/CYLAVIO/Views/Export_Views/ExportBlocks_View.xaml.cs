/*
 * Window that wraps the given block list in an ExportBlocks_VM, binds it as DataContext, passes
 * its caption texts through SlotHolder076.FormatValue, preselects the first block and hands the
 * view model to BlockAttributeExporter when Export is clicked.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Carto;
using Singletons;

namespace CYLAVIO.Views.Export_Views
{
    /// <summary>
    /// Логика взаимодействия для ExportBlocks_View.xaml
    /// </summary>
    public partial class ExportBlocks_View : Window
    {
        private ExportBlocks_VM _vm;

        public ExportBlocks_View(List<BlockInfo> imageData)
        {
            InitializeComponent();
            _vm = new ExportBlocks_VM(imageData);
            DataContext = _vm;
            Title = SlotHolder076.FormatValue("Экспорт блоков");
            ExportButton.Content = SlotHolder076.FormatValue("Экспорт");
            CloseButton.Content = SlotHolder076.FormatValue("Закрыть");
            // First throws InvalidOperationException on an empty list, so callers must pass at
            // least one block.
            _vm.SelectedBlock = imageData.First();
            if (_vm.RestoreBufCommand is null) _vm.RestoreBufCommand = new Action(Close);
            ExportButton.Click += (s, e) => BlockAttributeExporter.ExportBlockAttributes(_vm);
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
