/*
 * Opens a window that builds a DeleteAtlas_VM from the given (string, bool) atlas list, sets its
 * title and captions from StringTable entries, binds to the view model, and gives it the window's
 * Close unless it already has a close action.
 */
using CYLAVIO.ViewModels.Cartography_VMs;
using Singletons;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for DeleteAtlas_View.xaml
    /// </summary>
    public partial class DeleteAtlas_View : Window
    {
        DeleteAtlas_VM vm;
        public DeleteAtlas_View(List<(string, bool)> atlasnames)
        {
            InitializeComponent();
            // The view is kept as a field so the constructor can set its close action after
            // binding.
            vm = new DeleteAtlas_VM(atlasnames);
            Title = SlotHolder076.FormatValue(StringTable.Lookup(62917));
            deleteButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            closeButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));
            promptLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(62938));
            confirmCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(62957));
            DataContext = vm;
            // Leaves an existing CloseAction in place; otherwise the view model can shut this
            // window through it.
            if (vm.CloseAction == null) vm.CloseAction = Close;
        }

        /// <summary>
        /// The close button closes the window directly, without going through the view model.
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
