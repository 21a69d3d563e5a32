/*
 * Window showing license details, bound to a LicenseViewModel built from the given id and data.
 * The view model receives this window's Close as its close action unless it already has one.
 * Handlers open the purchase page in the default browser, restore the window from minimized when
 * it is activated, and close it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Singletons;

namespace CYLAVIO.BRIVOBEX
{
    /// <summary>
    /// Interaction logic for LIC_INFO_View.xaml
    /// </summary>
    public partial class LIC_INFO_View : Window
    {
        string stripeToken = "";
        private LicenseViewModel view { get; set; }
        public LIC_INFO_View(string mid, object data)
        {
            InitializeComponent();
            view = new LicenseViewModel(mid, data);
            DataContext = view;
            // The check keeps any CloseAction the view model already set, and replaces it only
            // when none exists.
            if (view.CloseAction == null)
                view.CloseAction = new Action(Close);
        }

        private void GoToPurchasePage(object sender, EventArgs e)
        {
            Process.Start(@"https://spcadonline.com/purchase-seats?token=" + stripeToken);
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Minimized)
            {
                this.WindowState = WindowState.Normal;
            }
            var isOpened = this.Activate();
        }
        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
