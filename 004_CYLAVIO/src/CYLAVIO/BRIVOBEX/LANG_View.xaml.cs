/*
 * Code-behind for the language window: it builds a Lang_VM from the current language, makes it the
 * DataContext and gives it a Close action.
 */
using System;
using System.Windows;

namespace CYLAVIO.BRIVOBEX
{
    /// <summary>
    /// Interaction logic for LANG_View.xaml
    /// </summary>
    public partial class LANG_View : Window
    {
        Lang_VM viewModel;
        public LANG_View(string currLanguage)
        {
            InitializeComponent();
            viewModel = new Lang_VM(currLanguage);
            DataContext = viewModel;
            // Lang_VM's constructor is not shown to set CloseAction, so this hands it the window's
            // Close.
            if (viewModel.CloseAction == default(Action))
            {
                viewModel.CloseAction = new Action(Close);
            }

        }

        /// <summary>
        /// Brings a minimized window back to Normal when it is activated.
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
