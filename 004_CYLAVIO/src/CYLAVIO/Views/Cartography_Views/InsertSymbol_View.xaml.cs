/*
 * Provides a window for placing a symbol at X and Y coordinates, backed by a view model that is
 * also its binding context. The constructor fills every caption from a string table through a
 * formatter and lets the view model close the window. The symbol selector opens a modal chooser
 * and, when it is confirmed, shows the chosen thumbnail and hands that symbol to the view model.
 * The OK button stays enabled only while both coordinate boxes hold numbers.
 */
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
        /// <summary>
        /// This single view model instance is the DataContext and also receives the chosen symbol
        /// and the OK flag from the handlers.
        /// </summary>
        private SymbolPlacementViewModel Bootstrapper;

        public InsertSymbol_View()
        {
            InitializeComponent();

            // The view model is created before DataContext and CloseAction are assigned, because
            // both of those steps depend on it.
            Bootstrapper = new SymbolPlacementViewModel();

            // Each caption is a numeric string-table key passed through the formatter, so changing
            // a caption means changing its key, not the XAML.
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

            // Clearing first makes the bold run replace any inline text declared in the XAML
            // instead of being added after it.
            FirstLabelText.Inlines.Clear();
            FirstLabelText.Inlines.Add(new Run(SlotHolder076.FormatValue(StringTable.Lookup(63895))) { FontWeight = FontWeights.Bold });

            SecondLabelText.Inlines.Clear();
            SecondLabelText.Inlines.Add(new Run(SlotHolder076.FormatValue(StringTable.Lookup(63912))) { FontWeight = FontWeights.Bold });

            ThirdLabelText.Inlines.Clear();
            ThirdLabelText.Inlines.Add(new Run(SlotHolder076.FormatValue(StringTable.Lookup(63929))) { FontWeight = FontWeights.Bold });

            DataContext = Bootstrapper;

            // The window's Close is set only when the view model has no close action yet, so one
            // it already holds is kept.
            if (Bootstrapper.CloseAction == null)
                Bootstrapper.CloseAction = new Action(Close);
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        void getDialogueResult_Click(object sender, EventArgs e)
        {
            // OK records the result on the view model, whose OK command (bound to the button)
            // then places the symbols; nothing here closes the window.
            Bootstrapper.Res = true;
        }

        void SymbolSelector_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // The chooser is modal, so ShowDialog blocks until it closes; the check below uses the
            // chooser's view model flag, not this return value.
            PointSymbolView pointSelectView = new PointSymbolView("");
            bool? pointResult = pointSelectView.ShowDialog();

            // The preview and the symbol update when the selector was confirmed.
            if (pointSelectView.vm.Res)
            {
                ImageBrush pointBrush = new ImageBrush();
                // The preview is the chosen symbol's thumbnail.
                pointBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(pointSelectView.vm.getSelectedSymbol.blockImageData.filePath));
                SymbolImage.Source = pointBrush.ImageSource;

                /// Pass in the symbol selected
                Bootstrapper.selectedSymbol = pointSelectView.vm.getSelectedSymbol;
            }
        }

        private void getRb_Click(object sender, EventArgs e)
        {
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The button starts enabled and each failing box disables it, so it ends enabled only
            // when both pass; if X passes and Y fails, the second check leaves it off.
            OkButton.IsEnabled = true;

            if (!Utils.IsNumber(XTextBox))
            {
                OkButton.IsEnabled = false;
            }
            if (!Utils.IsNumber(YTextBox))
            {
                OkButton.IsEnabled = false;
            }
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var target = sender as ComboBox;
            // Only combo boxes with more than four items get the light-gray border and white
            // background; smaller ones keep their template look.
            if (target.Items.Count > 4)
            {
                var template = target.Template;
                // Template parts can be found only after the template is applied, which is why
                // this runs on Loaded. The names "ToggleButton" and "Border" must match the
                // applied combo box template.
                var toggleButton = template.FindName("ToggleButton", target) as System.Windows.Controls.Primitives.ToggleButton;
                var toggleButtonTemplate = toggleButton.Template;
                var border = toggleButtonTemplate.FindName("Border", toggleButton) as Border;
                border.BorderBrush = new SolidColorBrush(Colors.LightGray);
                border.Background = new SolidColorBrush(Colors.White);
            }
        }
    }
}
