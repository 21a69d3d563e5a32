/*
 * Edits a profile style in a dialog bound to a Profile_Style_VM, which is built from a given
 * ProfileStyle or left empty. Each of the three constructors creates the view model, binds it, and
 * hands it the window's Close when it has none. The move buttons shift the selected entry in the
 * view model's NamedRecords collection by one place and keep it selected. OK and close set
 * DialogResult to true or false before closing.
 */
using CYLAVIO.ViewModels.Topography_VMs;
using System.Linq;
using System.Windows;

namespace CYLAVIO.Views.Topography_Views
{
    public partial class ProfileStyle_View : Window
    {
        /// <summary>
        /// The view model bound as DataContext. The move handlers change its NamedRecords
        /// collection directly.
        /// </summary>
        private Profile_Style_VM profile_Style_VM;

        public ProfileStyle_View(Models.Topography.ProfileStyle ps)
        {
            InitializeComponent();
            profile_Style_VM = new Profile_Style_VM(ps);
            DataContext = profile_Style_VM;
            // Assigned only when missing, so a close action set by the view model itself is kept.
            if (profile_Style_VM.Close == null)
                profile_Style_VM.Close = Close;
        }

        public ProfileStyle_View()
        {
            InitializeComponent();
            profile_Style_VM = new Profile_Style_VM();
            DataContext = profile_Style_VM;
            if (profile_Style_VM.Close == null) profile_Style_VM.Close = Close;
        }

        public ProfileStyle_View(string Name)
        {
            InitializeComponent();
            profile_Style_VM = new Profile_Style_VM();
            DataContext = profile_Style_VM;
            if (profile_Style_VM.Close == null) profile_Style_VM.Close = Close;
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            // ShowDialog returns this false value to the caller. Setting DialogResult works only
            // for a window shown with ShowDialog.
            DialogResult = false;
            Close();
        }

        private void MoveUpButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing moves when no row is selected or the selected row is not a NamedRecord.
            if (RecordGrid.SelectedItem is NamedRecord selectedItem)
            {
                int selectedIndex = profile_Style_VM.NamedRecords.IndexOf(selectedItem);
                // Index 0 is already the top. For example, an entry at index 3 moves to index 2
                // and is then reselected there so it stays highlighted.
                if (selectedIndex > 0)
                {
                    profile_Style_VM.NamedRecords.Move(selectedIndex, selectedIndex - 1);
                    RecordGrid.SelectedItem = profile_Style_VM.NamedRecords[selectedIndex - 1];
                }
            }
        }

        private void MoveDownButton_Click(object sender, RoutedEventArgs e)
        {
            if (RecordGrid.SelectedItem is NamedRecord selectedItem)
            {
                int selectedIndex = profile_Style_VM.NamedRecords.IndexOf(selectedItem);
                // The last index is Count() - 1. With 5 records, the entry at index 4 stays put,
                // while the one at index 2 moves to index 3 and stays selected.
                if (selectedIndex < profile_Style_VM.NamedRecords.Count() - 1)
                {
                    profile_Style_VM.NamedRecords.Move(selectedIndex, selectedIndex + 1);
                    RecordGrid.SelectedItem = profile_Style_VM.NamedRecords[selectedIndex + 1];
                }
            }
        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // A true value tells the caller of ShowDialog that the edits were accepted.
            DialogResult = true;
            Close();
        }
    }
}
