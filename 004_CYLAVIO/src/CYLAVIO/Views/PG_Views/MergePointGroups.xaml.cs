/*
 * Shows a dialog that merges sounding events into a bathymetry point group. It localizes its texts
 * and builds a MergePointGroups_VM from the passed PGM_VM. That view model then ends the dialog
 * through its close callback.
 */
namespace CYLAVIO.Views.PG_Views
{
    using System.Windows;
    using CYLAVIO.ViewModels.PG_VMs;

    /// <summary>
    /// Interaction logic for MergePointGroups.xaml
    /// </summary>
    public partial class MergePointGroups : Window
    {
        private MergePointGroups_VM VM;
        public MergePointGroups(CYLAVIO.ViewModels.PG_VMs.PGM_VM vm1)
        {
            this.InitializeComponent();
            this.Title = LanguageManager.GetString("Merge Soundings");
            this.FirstGroupText.Text = LanguageManager.GetString("To copy the sounding events from the Sounding Points " +
                "Group to the Bathymetry Point Group, the date and time are used to match soundings events to " +
                "locations.  This happens within the limitations of the time differences below.");
            this.SecondGroupText.Text = LanguageManager.GetString("Warning: This action is not reversible!");
            this.OkButton.Content = LanguageManager.GetString("OK");
            this.CancelButton.Content = LanguageManager.GetString("Cancel");
            this.VM = new MergePointGroups_VM(vm1);
            this.DataContext = this.VM;
            // Setting DialogResult closes a window opened with ShowDialog and returns the bool to
            // that call. WPF throws if the window was not shown modally, so close should only run
            // during ShowDialog.
            this.VM.close = (b) => { this.DialogResult = b; };
        }
    }
}
