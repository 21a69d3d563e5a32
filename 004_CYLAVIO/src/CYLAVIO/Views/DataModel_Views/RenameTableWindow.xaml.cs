/*
 * Code-behind for a window that only loads its markup.
 */
using System.Windows;

namespace CYLAVIO.Views.DataModel_Views
{
    public partial class RenameTableWindow : Window
    {

        public RenameTableWindow()
        {
            InitializeComponent();
        }
    }
}
