/*
 * Code-behind that only loads the window's markup and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace CYLAVIO.Views.DataModel_Views
{
    public partial class ModifyFieldWindow : Window
    {
        public ModifyFieldWindow()
        {
            InitializeComponent();
        }

    }
}
