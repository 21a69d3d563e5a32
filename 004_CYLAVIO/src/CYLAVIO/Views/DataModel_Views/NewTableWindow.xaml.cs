/*
 * Window that loads its markup and exposes a privately set TableName.
 */
using System.Windows;

namespace CYLAVIO.Views.DataModel_Views
{
    public partial class NewTableWindow : Window
    {
        public string TableName { get; private set; }

        public NewTableWindow()
        {
            InitializeComponent();
        }

    }
}
