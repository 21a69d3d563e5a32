/*
 * Shows a window for point display settings that works on a copy of a given Point_Settings_VM
 * rather than on that object itself. The constructor sets fixed captions, builds a new view model
 * for the TIN or non-TIN case, copies the settings across and binds the window to the copy, so
 * callers read results from the public vm field. Validation errors in either number box disable
 * the close button, and one close handler marks vm.OK false before closing.
 */
using System.Windows;
using System.Windows.Controls;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// Interaction logic for PointSettings_View.xaml
    /// </summary>
    public partial class PointSettings_View : Window
    {
        /// <summary>
        /// The copy bound as DataContext, which holds the edited values after the window closes.
        /// </summary>
        public Point_Settings_VM vm;

        public PointSettings_View(Point_Settings_VM tvm, string Title, bool isTIN)
        {
            InitializeComponent();
            this.Title = "Point Settings";
            FirstRadio.Content = "Label";
            SecondRadio.Content = "Comment";
            ThirdRadio.Content = "Label with Comment";
            OptionLabel.Content = "Show Annotation Label ";
            CloseButton.Content = "Close";
            UnitLabel.Content = "Show volume as a label for each point in the TIN Volume Surface";
            DescriptionLabel.Content = "Show Intermediate Breakline points (for BKOFF files imported with the file type 'Intermediate Points')";
            // tvm is only read here, and the window binds to this new object instead.
            vm = new Point_Settings_VM(isTIN);
            vm.PointStyle = tvm.PointStyle;
            vm.UDPFilename = tvm.UDPFilename;
            vm.SaveUDPOnDrawing = tvm.SaveUDPOnDrawing;
            vm.ContourStyle = tvm.ContourStyle;
            vm.ShowVolumeSummaryPoint = tvm.ShowVolumeSummaryPoint;
            vm.ColorRamps = tvm.ColorRamps;
            vm.AnnotationColorRamp = tvm.AnnotationColorRamp;
            vm.ShowAnnotation = tvm.ShowAnnotation;
            vm.ShowLabelPerFace = tvm.ShowLabelPerFace;
            vm.limits = tvm.limits;
            vm.selColorRamp = tvm.selColorRamp;
            vm.UDPPopulated = tvm.UDPPopulated;
            vm.SummaryPrecision = tvm.SummaryPrecision;
            vm.AnnotationPrecision = tvm.AnnotationPrecision;
            vm.HasColorRamps = tvm.HasColorRamps;

            DataContext = vm;
            // Set only when the view model has no close action, so one assigned inside the view
            // model is kept.
            if (vm.CloseView == null) vm.CloseView = Close;
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TxtNumber_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

            // The button is enabled first and then disabled if either box has an error, so after
            // every edit it matches the current state of both boxes.
            CloseButton.IsEnabled = true;
            if (Validation.GetHasError(FirstNumberBox)) CloseButton.IsEnabled = false;
            if (Validation.GetHasError(SecondNumberBox)) CloseButton.IsEnabled = false;
        }
        private void Close(object sender, RoutedEventArgs e)
        {
            // Marks the result as not accepted. The no-argument Close() call below resolves to
            // Window.Close, not to this handler.
            vm.OK = false;
            Close();
        }
    }

}
