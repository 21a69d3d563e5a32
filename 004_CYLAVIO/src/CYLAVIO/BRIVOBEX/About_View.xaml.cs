/*
 * Builds the About window and its view model, which holds the product name, product version and
 * build version, and makes the view model the window's DataContext. The build version is passed
 * through SingletonHolder06815.FormatMessage before it is stored; the other two values are kept as
 * given. Each property setter raises PropertyChanged with its own name, so anything bound to the
 * view model sees later changes. The window also gives the view model a close action that calls
 * Close.
 */
using Singletons;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CYLAVIO.BRIVOBEX
{
    /// <summary>
    /// Interaction logic for About_View.xaml
    /// </summary>
    public partial class About_View : Window
    {
        AboutViewModel viewModel;
        public About_View(string prodName, string appVersion, string buildVersion)
        {
            InitializeComponent();
            viewModel = new AboutViewModel(prodName, appVersion, buildVersion);
            DataContext = viewModel;
            // The constructor never sets CloseAction, so it is still null here and Close is always
            // assigned; the view model can then close this window without holding a reference to
            // it.
            if (viewModel.CloseAction == default(Action)) viewModel.CloseAction = new Action(Close);

        }

        /// <summary>
        /// Restores the window to Normal size if it is activated while minimized.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }

            bool isVisible = IsVisible;
        }
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

namespace Singletons
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    internal class AboutViewModel : INotifyPropertyChanged
    {
        private string _productName;
        private string _buildVersion;
        private string _prodVersion;

        public AboutViewModel(string prodName, string prodVersion, string buildVersion)
        {
            productName = prodName;
            this.prodVersion = prodVersion;
            // Only the build version is reformatted.
            this.buildVersion = SingletonHolder06815.FormatMessage(buildVersion);
        }

        public string productName
        {
            get => _productName;
            set
            {
                _productName = value;
                OnPropertyChanged("productName");
            }
        }

        public string buildVersion
        {
            get => _buildVersion;
            set
            {
                _buildVersion = value;
                OnPropertyChanged("buildVersion");
            }
        }

        public string prodVersion
        {
            get => _prodVersion;
            set
            {
                _prodVersion = value;
                OnPropertyChanged("prodVersion");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters pass their names explicitly, so CallerMemberName only fills the name when a
        /// caller leaves it out.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public Action CloseAction { get; set; }
    }
}
