using CYLAVIO.Models.PointGroup;
using CYLAVIO.ViewModels.PG_VMs;
using System.Collections.Generic;
using System.Data;
using System.Windows;

namespace CYLAVIO.Views.PG_Views
{
    /// <summary>
    /// Interaction logic for ImportFromFile_View.xaml
    /// </summary>
    public partial class ImportFromFile_View : Window
    {
        private ImportFromFile_VM VM;
        /// <summary>
        /// Wraps the dialog around an import view model built from the table, chosen fields, target
        /// point group and the PT value, all passed through unchanged.
        /// </summary>
        public ImportFromFile_View(DataTable dt, List<string> fields, PointGroup pg, string PT)
        {
            InitializeComponent();

            // Labels are set in code so they go through translation; the view model is created
            // only afterwards.
            InfoText.Text = Localization.Translate("Select Import as Soundings or Points.\r\n" +
                "You cannot change import setting once import has begun.");
            FileLabel.Content = Localization.Translate("X Field: X");
            FieldLabel.Content = Localization.Translate("Z Field: Z");
            FirstOptionCheckBox.Content = Localization.Translate("Option 1");
            SecondOptionCheckBox.Content = Localization.Translate("Option 2");
            ThirdOptionCheckBox.Content = Localization.Translate("Option 3");
            SourceGroup.Header = Localization.Translate("Source");
            OptionsGroup.Header = Localization.Translate("Options");
            Title = Localization.Translate("Merge Soundings");
            OkButton.Content = Localization.Translate("OK");
            CancelButton.Content = Localization.Translate("Cancel");

            // Creating the view model after InitializeComponent means the XAML bindings resolve
            // when DataContext is assigned below.
            VM = new ImportFromFile_VM(dt, fields, pg, PT);
            this.DataContext = VM;

            // The window's Close is handed to the view model only when it has none, so a close
            // action it already set is kept.
            if (VM?.Close == null) VM.Close = Close;
        }
    }
}
