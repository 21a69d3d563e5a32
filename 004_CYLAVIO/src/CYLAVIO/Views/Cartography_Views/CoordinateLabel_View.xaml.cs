/*
 * Sets up a window whose title and captions are passed through
 * Singletons.SlotHolder076.FormatValue, then makes a new CoordinateLabelViewModel its data
 * context. The view model gets an action that closes this window unless it already has one, and
 * the close button runs that action.
 */
using System;
using System.Windows;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace CYLAVIO.Views.Cartography_Views {
    /// <summary>
    /// Interaction logic for CoordinateLabel_View.xaml
    /// </summary>
    public partial class CoordinateLabel_View : Window {
        public CoordinateLabelViewModel ViewModel { get; }

        public CoordinateLabel_View () {
            // Must run before SetTexts, because the named text blocks, label and buttons are
            // created here and would otherwise still be null.
            InitializeComponent();
            // Title and captions
            SetTexts();
            // Bind viewmodel
            ViewModel = new CoordinateLabelViewModel();
            this.DataContext = ViewModel;
            // A close action the view model already set is kept, and only when none exists does
            // closing this window become the default.
            if (ViewModel.CloseAction == null) ViewModel.CloseAction = new Action(Close);
        }

        private void click_close(object sender, RoutedEventArgs e) {
            ViewModel.CloseAction();
        }

        private void SetTexts() {
            this.Title = Singletons.SlotHolder076.FormatValue("Coordinate Label");
            headerTextBlock.Text = Singletons.SlotHolder076.FormatValue("Coordinate");
            degreesTextBlock.Text = Singletons.SlotHolder076.FormatValue("Degrees");
            minutesTextBlock.Text = Singletons.SlotHolder076.FormatValue("Minutes");
            secondsTextBlock.Text = Singletons.SlotHolder076.FormatValue("Seconds");
            directionTextBlock.Text = Singletons.SlotHolder076.FormatValue("Direction");
            captionLabel.Content = Singletons.SlotHolder076.FormatValue("Caption");
            footerTextBlock.Text = Singletons.SlotHolder076.FormatValue("Footer");
            copyButton.Content = Singletons.SlotHolder076.FormatValue("Copy");
            closeButton.Content = Singletons.SlotHolder076.FormatValue("Close");
        }
    }
}
