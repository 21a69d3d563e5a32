/*
 * Builds a query dialog over a DataTable by handing the table to a SearchByQuery_VM and binding
 * the window to it. The window mirrors the view model's where clause into the result document,
 * passes double-clicked list items to the view model, and lets the view model close the window
 * through a callback.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace CYLAVIO.Views.DataModel_Views
{
    public partial class SelectByQueryView : Window
    {
        public CYLAVIO.ViewModels.DataModel_VMs.SearchByQuery_VM vm;
        public SelectByQueryView(DataTable dt)
        {
            InitializeComponent();
            vm = new CYLAVIO.ViewModels.DataModel_VMs.SearchByQuery_VM(dt);
            DataContext = vm;
            // An existing close callback is kept; Close is only installed when none was set.
            if(vm.FireRequestClose == null)
                vm.FireRequestClose = Close;
            vm.PropertyChanged += ViewModel_PropertyChanged;
            // Shows the starting clause, since the handler below reacts only to later changes.
            ResultBox.Document.Blocks.Clear();
            ResultBox.Document.Blocks.Add(new Paragraph(new Run(vm.whereClause)));
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The string must match the property name the view model raises, or the text stops
            // updating.
            if (e.PropertyName == "whereClause")
            {
                ResultBox.Document.Blocks.Clear();
                ResultBox.Document.Blocks.Add(new Paragraph(new Run(vm.whereClause)));
            }
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var listview = sender as ListView;
            // Skips double-clicks with no selection or from a sender that is not a ListView.
            if (listview?.SelectedItem != null)
            {
                if (vm !=null)
                {
                    // The item's ToString text is what gets added, so items must render as their
                    // field names.
                    vm.AddField(listview.SelectedItem.ToString());
                }
            }
        }

        private void ListView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var listview = sender as ListView;
            if (listview?.SelectedItem != null)
            {
                if (vm != null)
                {
                    vm.AddGetValues(listview.SelectedItem.ToString());
                }
            }
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and reports acceptance to
            // the caller.
            DialogResult = true;
        }
    }
}
