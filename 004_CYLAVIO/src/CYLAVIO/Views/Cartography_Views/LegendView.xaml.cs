/*
 * Code-behind for the legend window, which lists block, line and hatch legend entries in three
 * tabs and lets the user tick and reorder them. Each constructor builds a LegendVM, makes it the
 * DataContext, and uses its three ObservableCollections as the list sources, so moves and tick
 * changes made here act directly on the view model's data. Tabs with no entries are collapsed. The
 * up and down handlers move the selected entry of one collection by one place, and the header tick
 * box handlers set IsSelected on every entry of a collection. The view model is given the window's
 * Close method so it can close the window itself.
 */
using System;
using Teigha.DatabaseServices;
using CYLAVIO.ViewModels.Cartography_VMs;
using System.Windows;
using CYLAVIO.Models.Carto;
using System.ComponentModel;
using CYLAVIO.ViewModels;
using Teigha.Geometry;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using ComboBox = System.Windows.Controls.ComboBox;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for LegendView.xaml
    /// </summary>
    public partial class LegendView : Window ,INotifyPropertyChanged
    {
        /// <summary>
        /// View model set by the constructors; it is the DataContext, the owner of the three entry
        /// collections and the holder of the Close action.
        /// </summary>
        private LegendVM cartoVM;

        private Point startPoint = new Point();

        /// <summary>
        /// These empty collections are replaced in either constructor by the view model's
        /// collections, so the up and down handlers reorder the view model's data.
        /// </summary>
        private ObservableCollection<BlockEntry> blockEntries = new ObservableCollection<BlockEntry>();
        private ObservableCollection<lineEntry> lineEntries = new ObservableCollection<lineEntry>();
        private ObservableCollection<HatchEntry> hatchEntries = new ObservableCollection<HatchEntry>();
        private int dragcount = 0;
        private int selected = 0;
        private int shapetype = -1;


        /// <summary>
        /// Parameterless constructor: builds a LegendVM with no arguments, otherwise doing the same
        /// setup as the ObjectId constructor.
        /// </summary>
        public LegendView()
        {
            // InitializeComponent must run first because every named control used below is created
            // by it.
            InitializeComponent();
            cartoVM = new LegendVM();

            TabItemBlocks.Header = "Features";
            TabItemLines.Header = "Lines";
            TabItemHatches.Header = "Areas";

            ((GridView)ListViewBlocks.View).Columns[1].Header = "Symbol";
            ((GridView)ListViewBlocks.View).Columns[2].Header = "Name";
            ((GridView)ListViewBlocks.View).Columns[3].Header = "Description";
            ((GridView)ListViewLines.View).Columns[1].Header = "Symbol";
            ((GridView)ListViewLines.View).Columns[2].Header = "Name";
            ((GridView)ListViewLines.View).Columns[3].Header = "Linetype";
            ((GridView)ListViewLines.View).Columns[4].Header = "Color";
            ((GridView)ListViewLines.View).Columns[5].Header = "Description";
            ((GridView)ListViewHatches.View).Columns[1].Header = "Symbol";
            ((GridView)ListViewHatches.View).Columns[2].Header = "Name";
            ((GridView)ListViewHatches.View).Columns[3].Header = "Pattern";
            ((GridView)ListViewHatches.View).Columns[4].Header = "Color";
            ((GridView)ListViewHatches.View).Columns[5].Header = "Description";

            Title = "Legend";
            ButtonFirst.Content = "Create";
            ButtonClose.Content = "Close";
            LabelSummary.Content = "Legend entries";
            CheckBoxSelectAll.Content = "Select all";

            // The window binds to the view model before the lists receive their item sources
            // below.
            DataContext = cartoVM;
            // The fields now refer to the view model's own collections, so Move in the button
            // handlers changes what the view model holds.
            blockEntries = cartoVM.blockEntryCol;
            lineEntries = cartoVM.lineEntryCol;
            hatchEntries = cartoVM.hatchEntryCol;

            // A tab whose collection is empty is collapsed; for example, a legend with blocks and
            // hatches but no lines shows only two tabs.
            TabItemBlocks.Visibility = blockEntries.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            TabItemLines.Visibility = lineEntries.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            TabItemHatches.Visibility = hatchEntries.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            // Assigned in order, so the last non-empty collection wins. With blocks and lines but
            // no hatches, Lines ends up selected: setting it deselects Blocks, and the false for
            // Hatches changes nothing.
            TabItemBlocks.IsSelected = blockEntries.Count > 0;
            TabItemLines.IsSelected = lineEntries.Count > 0;
            TabItemHatches.IsSelected = hatchEntries.Count > 0;

            ListViewBlocks.ItemsSource = blockEntries;
            ListViewLines.ItemsSource = lineEntries;
            ListViewHatches.ItemsSource = hatchEntries;

            // Hands the view model this window's Close so it can close the window; a Close action
            // already present is kept.
            if (cartoVM?.Close == null) cartoVM.Close = new Action(this.Close);
        }

        /// <summary>
        /// Builds the view model from the given block ObjectId with test set to false; the rest
        /// matches the parameterless constructor.
        /// </summary>
        public LegendView(ObjectId blockId)
        {
            InitializeComponent();

            TabItemBlocks.Header = "Features";
            TabItemLines.Header = "Lines";
            TabItemHatches.Header = "Areas";

            ((GridView)ListViewBlocks.View).Columns[1].Header = "Symbol";
            ((GridView)ListViewBlocks.View).Columns[2].Header = "Name";
            ((GridView)ListViewBlocks.View).Columns[3].Header = "Description";
            ((GridView)ListViewLines.View).Columns[1].Header = "Symbol";
            ((GridView)ListViewLines.View).Columns[2].Header = "Name";
            ((GridView)ListViewLines.View).Columns[3].Header = "Linetype";
            ((GridView)ListViewLines.View).Columns[4].Header = "Color";
            ((GridView)ListViewLines.View).Columns[5].Header = "Description";
            ((GridView)ListViewHatches.View).Columns[1].Header = "Symbol";
            ((GridView)ListViewHatches.View).Columns[2].Header = "Name";
            ((GridView)ListViewHatches.View).Columns[3].Header = "Pattern";
            ((GridView)ListViewHatches.View).Columns[4].Header = "Color";
            ((GridView)ListViewHatches.View).Columns[5].Header = "Description";

            // DataContext and cartoVM are set in one assignment, which must come before the
            // collections are read below because cartoVM is null until then.
            DataContext = cartoVM = new LegendVM(blockId, test: false);

            blockEntries = cartoVM.blockEntryCol;
            lineEntries = cartoVM.lineEntryCol;
            hatchEntries = cartoVM.hatchEntryCol;

            TabItemBlocks.Visibility = blockEntries.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            TabItemLines.Visibility = lineEntries.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            TabItemHatches.Visibility = hatchEntries.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            TabItemBlocks.IsSelected = blockEntries.Count > 0;
            TabItemLines.IsSelected = lineEntries.Count > 0;
            TabItemHatches.IsSelected = hatchEntries.Count > 0;

            ListViewBlocks.ItemsSource = blockEntries;
            ListViewLines.ItemsSource = lineEntries;
            ListViewHatches.ItemsSource = hatchEntries;

            if (cartoVM?.Close == null) cartoVM.Close = new Action(this.Close);

        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name when no argument is
        /// passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void lstView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the press point relative to the window, since GetPosition is given null; the
            // Preview event fires before the ListView handles the click.
            startPoint = e.GetPosition(null);
        }


        private void lstViewLines_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same press point capture for the lines list; both handlers write the shared
            // startPoint field.
            startPoint = e.GetPosition(null);
        }


        /// <summary>
        /// Walks up the visual tree from current. It returns current itself if it is a T, otherwise
        /// the nearest T ancestor, and null once it has passed the root.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current)
           where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        /// <summary>
        /// Moves the selected block entry one place up. With no selection the handler does nothing.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            BlockEntry entry = null;
            int nIndex = -1;
            if (ListViewBlocks.SelectedIndex != -1)
            {
                // The item is read from the list's Items view and then found with IndexOf, so the
                // move uses its position in the source collection.
                entry = (BlockEntry)ListViewBlocks.Items.GetItemAt(ListViewBlocks.SelectedIndex);
                nIndex = blockEntries.IndexOf(entry);
                // Example: the entry at index 2 moves to index 1, while the first entry at index 0
                // stays where it is.
                if (nIndex > 0)
                {
                    // ObservableCollection.Move raises a Move change notification, so the bound
                    // ListView reorders its rows.
                    blockEntries.Move(nIndex, nIndex - 1);
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Moves the selected block entry one place down, with the same lookup as btnUp_Click.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            BlockEntry entry = null;
            int nIndex = -1;
            if (ListViewBlocks.SelectedIndex != -1)
            {
                entry = (BlockEntry)ListViewBlocks.Items.GetItemAt(ListViewBlocks.SelectedIndex);
                nIndex = blockEntries.IndexOf(entry);
                // Example: with 4 entries, index 2 moves to 3, and index 3, the last one, is left
                // alone.
                if (nIndex < blockEntries.Count - 1)
                {
                    blockEntries.Move(nIndex, nIndex + 1);
                }
                else
                    return;
            }

        }

        /// <summary>
        /// Lines list counterpart of btnUp_Click, following the same index rule.
        /// </summary>
        private void btnUp_Click1(object sender, RoutedEventArgs e)
        {
            lineEntry entry = null;
            int nIndex = -1;
            if (ListViewLines.SelectedIndex != -1)
            {
                entry = (lineEntry)ListViewLines.Items.GetItemAt(ListViewLines.SelectedIndex);
                nIndex = lineEntries.IndexOf(entry);
                if (nIndex > 0)
                {
                    lineEntries.Move(nIndex, nIndex - 1);
                }
                else
                    return;
            }

        }

        /// <summary>
        /// Lines list counterpart of btnDown_Click; the last line entry cannot move further down.
        /// </summary>
        private void btnDown_Click1(object sender, RoutedEventArgs e)
        {
            lineEntry entry = null;
            int nIndex = -1;
            if (ListViewLines.SelectedIndex != -1)
            {
                entry = (lineEntry)ListViewLines.Items.GetItemAt(ListViewLines.SelectedIndex);
                nIndex = lineEntries.IndexOf(entry);
                if (nIndex < lineEntries.Count - 1)
                {
                    lineEntries.Move(nIndex, nIndex + 1);
                }
                else
                    return;
            }

        }

        /// <summary>
        /// Hatch list counterpart of btnUp_Click; the first hatch entry cannot move up.
        /// </summary>
        private void btnUp_Click2(object sender, RoutedEventArgs e)
        {
            HatchEntry entry = null;
            int nIndex = -1;
            if (ListViewHatches.SelectedIndex != -1)
            {
                entry = (HatchEntry)ListViewHatches.Items.GetItemAt(ListViewHatches.SelectedIndex);
                nIndex = hatchEntries.IndexOf(entry);
                if (nIndex > 0)
                {
                    hatchEntries.Move(nIndex, nIndex - 1);
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Moves the selected hatch entry down. The early return on an empty selection behaves the
        /// same as the nested checks in the other handlers.
        /// </summary>
        private void btnDown_Click2(object sender, RoutedEventArgs e)
        {
            HatchEntry entry = null;
            int nIndex = -1;
            if (ListViewHatches.SelectedIndex == -1) return;
            entry = (HatchEntry)ListViewHatches.Items.GetItemAt(ListViewHatches.SelectedIndex);
            nIndex = hatchEntries.IndexOf(entry);
            if (nIndex < hatchEntries.Count - 1)
            {
                hatchEntries.Move(nIndex, nIndex + 1);
            }
        }

        /// <summary>
        /// Sets the CheckBox inside each generated row, which updates IsSelected through its
        /// TwoWay binding. ContainerFromItem returns null for rows not yet generated, for example
        /// under virtualization, and those rows are skipped.
        /// </summary>
        private void CheckAll(bool isChecked)
        {
            foreach (var item in ListViewBlocks.Items)
            {
                if (ListViewBlocks.ItemContainerGenerator.ContainerFromItem(item) is ListViewItem lvi
                    && FindVisualChild<CheckBox>(lvi) is CheckBox cb)
                {
                    cb.IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// Same as CheckAll for the lines list, and rows without a generated container are skipped
        /// in the same way.
        /// </summary>
        private void CheckAllLines(bool isChecked)
        {
            foreach (var item in ListViewLines.Items)
            {
                if (ListViewLines.ItemContainerGenerator.ContainerFromItem(item) is ListViewItem lvi
                    && FindVisualChild<CheckBox>(lvi) is CheckBox cb)
                {
                    cb.IsChecked = isChecked;
                }
            }
        }


        /// <summary>
        /// Same as CheckAll for the hatch list, with the same skipping of rows that have no
        /// container.
        /// </summary>
        private void CheckAllAreas(bool isChecked)
        {
            foreach (var item in ListViewHatches.Items)
            {
                if (ListViewHatches.ItemContainerGenerator.ContainerFromItem(item) is ListViewItem lvi
                    && FindVisualChild<CheckBox>(lvi) is CheckBox cb)
                {
                    cb.IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of the requested type. Each child
        /// is tested before its own children are searched, and null is returned when depObj has no
        /// such descendant. In a row, the first CheckBox reached in this order is the one the
        /// CheckAll methods set.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject depObj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// The header tick box sets IsSelected on the model entries directly, so rows that have no
        /// container yet are included as well.
        /// </summary>
        private void CheckAll_Checked(object sender, RoutedEventArgs e)
        {
            // The null checks return early. A NullReferenceException raised during the loop is
            // swallowed, and entries already ticked stay ticked.
            try
            {
                if (cartoVM == null) return;
                if (cartoVM.blockEntryCol == null) return;
                foreach (BlockEntry entry in cartoVM.blockEntryCol)
                {
                    entry.IsSelected = true;
                }
            }
            catch (NullReferenceException) { }
        }


        /// <summary>
        /// Clears IsSelected on every entry of the view model's block collection.
        /// </summary>
        private void CheckAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (BlockEntry entry in cartoVM.blockEntryCol)
            {
                entry.IsSelected = false;
            }
        }

        /// <summary>
        /// Lines counterpart of CheckAll_Checked, with the same null guards and swallowed
        /// NullReferenceException.
        /// </summary>
        private void CheckAllLines_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cartoVM == null) return;
                if (cartoVM.lineEntryCol == null) return;
                foreach (lineEntry entry in cartoVM.lineEntryCol)
                {
                    entry.IsSelected = true;
                }
            }
            catch (NullReferenceException) { }
        }

        /// <summary>
        /// Clears IsSelected on every entry of the view model's line collection.
        /// </summary>
        private void CheckAllLines_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (lineEntry entry in cartoVM.lineEntryCol)
            {
                entry.IsSelected = false;
            }
        }

        /// <summary>
        /// Hatch counterpart of CheckAll_Checked; it ticks every area entry in the view model's
        /// collection.
        /// </summary>
        private void CheckAllAreas_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cartoVM == null) return;
                if (cartoVM.hatchEntryCol == null) return;
                foreach (HatchEntry entry in cartoVM.hatchEntryCol)
                {
                    entry.IsSelected = true;
                }
            }
            catch (NullReferenceException) { }
        }


        /// <summary>
        /// Clears IsSelected on every entry of the view model's hatch collection.
        /// </summary>
        private void CheckAllAreas_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (HatchEntry entry in cartoVM.hatchEntryCol)
            {
                entry.IsSelected = false;
            }
        }

        /// <summary>
        /// An indeterminate header leaves every entry's IsSelected as it is.
        /// </summary>
        private void CheckBox_Indeterminate(object sender, RoutedEventArgs e)
        {
            
        }
        /// <summary>
        /// Switching tabs triggers no action, because the handler body is empty.
        /// </summary>
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
