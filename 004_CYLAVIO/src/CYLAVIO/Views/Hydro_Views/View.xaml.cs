/*
 * A window that makes a new FetchLines_VM its data context and hands it the window's Close method
 * as CloseAction when none is set.
 */
using CYLAVIO.ViewModels.Hydro_VMs;
using System.Windows;
using System.Windows.Controls;
using System;

namespace CYLAVIO.Views.Hydro_Views
{
    /// <summary>
    /// Interaction logic for View.xaml
    /// </summary>
    public partial class View : Window
    {
        FetchLines_VM arg;
        public View()
        {
            this.InitializeComponent();
            arg = new FetchLines_VM();
            this.DataContext = arg;
            if (arg.CloseAction == null)
                arg.CloseAction = new Action(this.Close);

        }
    }
}
