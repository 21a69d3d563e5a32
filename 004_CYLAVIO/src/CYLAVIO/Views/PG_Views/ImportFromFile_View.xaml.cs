/*
 * Builds a dialog for importing a DataTable's rows into a point group. It first localizes its
 * fixed captions through LanguageManager. It then passes the table, field list, group and PT
 * string to an ImportFromFile_VM, which becomes the data context.
 */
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
        public ImportFromFile_View(DataTable dt, List<string> fields, PointGroup pg, string PT)
        {
            InitializeComponent();

            // Each caption passes its English text to LanguageManager.GetString as the lookup key.
            // This must run after InitializeComponent, which creates the named controls.
            InfoText.Text = LanguageManager.GetString("Select Import as Soundings or Points.\r\n" +
                "You cannot change import setting once import has begun.");
            FileLabel.Content = LanguageManager.GetString("X Field: X");
            FieldLabel.Content = LanguageManager.GetString("Z Field: Z");
            FirstOptionCheckBox.Content = LanguageManager.GetString("Option 1");
            SecondOptionCheckBox.Content = LanguageManager.GetString("Option 2");
            ThirdOptionCheckBox.Content = LanguageManager.GetString("Option 3");
            SourceGroup.Header = LanguageManager.GetString("Source");
            OptionsGroup.Header = LanguageManager.GetString("Options");
            Title = LanguageManager.GetString("Merge Soundings");
            OkButton.Content = LanguageManager.GetString("OK");
            CancelButton.Content = LanguageManager.GetString("Cancel");

            VM = new ImportFromFile_VM(dt, fields, pg, PT);
            this.DataContext = VM;

            // Gives the view model this window's Close method when it has no Close delegate yet,
            // so the view model can shut the window.
            if (VM?.Close == null) VM.Close = Close;
        }
    }
}
