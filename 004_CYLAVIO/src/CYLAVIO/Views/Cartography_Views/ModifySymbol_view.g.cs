using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.Cartography_Views {

    public partial class ModifySymbol_view : Window {

        private SymbolViewModel vm;

        public ModifySymbol_view(ObjectId id) {
            InitializeComponent();
            vm = new SymbolViewModel(id);
            Title = SlotHolder076.FormatValue(StringTable.Lookup(65252));
            okButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            closeButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
            displayCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(65273));
            selectSymbolButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(65292));
            sizeLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(63786));
            scaleLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(63803));
            DataContext = vm;
            if (vm.CloseAction == null) {
                vm.CloseAction = new Action(Close);
            }
        }

        private void click_close(object sender, RoutedEventArgs e) {
            Close();
        }

        private void getDialogueResult_Click(object sender, EventArgs e) {
            vm.DialogResult = true;
            SymbolPlacer.ReplaceSymbolBlock(vm.Id, vm.Symbol, vm.Size, vm.Scale);
            Close();
        }

        private void SymbolSelector_Click(object sender, EventArgs e) {
            PointSymbolView symbolView = new PointSymbolView("");
            symbolView.Owner = this;
            symbolView.ShowDialog();
            if (symbolView.vm.Res) {
                ImageBrush brush = new ImageBrush();
                brush.ImageSource = new BitmapImage(new Uri(symbolView.vm.getSelectedSymbol.blockImageData.filePath));
                symbolPreview.Source = brush.ImageSource;
                vm.Symbol = symbolView.vm.getSelectedSymbol;
            }
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e) {
            TextBox textBox = sender as TextBox;
            okButton.IsEnabled = !Validation.GetHasError(textBox);
        }
    }
}
