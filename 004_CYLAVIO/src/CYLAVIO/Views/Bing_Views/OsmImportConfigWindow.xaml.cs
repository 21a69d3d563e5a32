/*
 * A WPF dialog that shows the OSM import settings for a latitude/longitude bounding box and binds
 * to an OsmImportConfigViewModel. Both constructors fill the localized texts, set the DataContext
 * and give the view model a CloseAction that sets DialogResult to true and closes the window, so
 * ShowDialog returns true when the view model invokes that action. Cancel sets DialogResult to
 * false instead, and links in the text open in the system browser.
 */
using CYLAVIO.ViewModels.Bing_VMs;
using System;
using System.Windows;
using System.Windows.Navigation;

namespace CYLAVIO.Views.Bing_Views
{
    /// <summary>
    /// OsmImportConfigWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OsmImportConfigWindow : Window
    {
        private readonly OsmImportConfigViewModel _viewModel;

        public OsmImportConfigWindow(double minLat, double maxLat, double minLon, double maxLon)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the named elements it writes to are created
            // there.
            ApplyLocalization();

            // The caller's bounds are copied as given; nothing here checks that each minimum is
            // below its maximum.
            var viewModel = new OsmImportConfigViewModel
            {
                MinLat = minLat,
                MaxLat = maxLat,
                MinLon = minLon,
                MaxLon = maxLon
            };
            _viewModel = viewModel;

            // ViewModel reads _viewModel, so the assignment above has to come first or the
            // DataContext would be null.
            DataContext = ViewModel;

            // 确认后关闭窗口
            ViewModel.CloseAction = () =>
            {
                DialogResult = true;
                Close();
            };
        }

        /// <summary>
        /// Any CloseAction already set on the supplied view model is replaced by this one.
        /// </summary>
        public OsmImportConfigWindow(OsmImportConfigViewModel viewModel)
        {
            InitializeComponent();
            ApplyLocalization();
            _viewModel = viewModel;
            DataContext = viewModel;

            // 确认后关闭窗口
            viewModel.CloseAction = () =>
            {
                DialogResult = true;
                Close();
            };
        }

        public OsmImportConfigViewModel ViewModel => _viewModel;

        private void ApplyLocalization()
        {
            infoTextBlock1.Text = LanguageManager.GetString("OsmImport_Info1");
            infoTextBlock3.Text = LanguageManager.GetString("OsmImport_Info3");
            infoTextBlock4.Text = LanguageManager.GetString("OsmImport_Info4");
            infoTextBlock5.Text = LanguageManager.GetString("OsmImport_Info5");
            infoTextBlock2.Text = LanguageManager.GetString("OsmImport_Info2");
            infoTextBlock6.Text = LanguageManager.GetString("OsmImport_Info6");
            infoTextBlock7.Text = LanguageManager.GetString("OsmImport_Info7");
            infoTextBlock8.Text = LanguageManager.GetString("OsmImport_Info8");
            infoTextBlock9.Text = LanguageManager.GetString("OsmImport_Info9");
            infoTextBlock10.Text = LanguageManager.GetString("OsmImport_Info10");
            infoTextBlock11.Text = LanguageManager.GetString("OsmImport_Info11");
            infoTextBlock12.Text = LanguageManager.GetString("OsmImport_Info12");
            boundsGroup.Header = LanguageManager.GetString("OsmImport_Bounds");
            Title = LanguageManager.GetString("OsmImport_Title");
            OkButton.Content = LanguageManager.GetString("OK");
            CancelButton.Content = LanguageManager.GetString("Cancel");
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // In a window shown with ShowDialog, setting DialogResult also closes it, so no Close
            // call is needed.
            DialogResult = false;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute makes the URI open with its default handler rather than being run as
            // a program path.
            var psi = new System.Diagnostics.ProcessStartInfo
            {
                FileName = e.Uri.AbsoluteUri,
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(psi);
            // Marking the event handled stops the Hyperlink from trying to navigate itself.
            e.Handled = true;
        }
    }
}
