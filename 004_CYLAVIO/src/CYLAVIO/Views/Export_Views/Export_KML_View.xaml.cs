/*
 * Shows a dialog for exporting drawing entities to KML. The constructor builds the view model from
 * the given projection and LANNODEX unit, sets it as the DataContext and hooks the action button.
 * On click, the user selects entities in the active document's editor and then picks a .kml save
 * path. Only when both steps succeed are the path and the selected object ids passed to the view
 * model's Export.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Singletons;
using CYLAVIO.Models;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.Export_VMs;
using LanlaZa.EditorInput;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.Export_Views
{
    /// <summary>
    /// Export_KML_View.xaml etkileşim mantığı
    /// </summary>
    /// <seealso cref="CYLAVIO.Views.Export_Views.Export_KML_View" />
    public partial class Export_KML_View
    {
        #region Variables
        /// <summary>
        /// Created once in the constructor, bound as DataContext, and given the chosen file and ids
        /// by click_export.
        /// </summary>
        private Export_KML_VM mainVM;
        #endregion

        #region Constructor
        public Export_KML_View(Projection prj, UnitLANNODEX LANNODEX)
        {
            InitializeComponent();

            // Runs after InitializeComponent because it writes to the named controls, which exist
            // only once the XAML is loaded.
            localize_Controls();

            mainVM = new Export_KML_VM(prj, LANNODEX);

            DataContext = mainVM;

            // The view model gets this window's Close only when it has no action of its own, so
            // invoking LayerOperations then closes the dialog; an existing action is kept.
            if (mainVM.LayerOperations == null)
                mainVM.LayerOperations = new Action(Close);
            actionButton.Click += click_export;
        }
        #endregion
        #region SelectClick
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The user picks the entities in the drawing while the window steps aside, then names the
        /// KML file; cancelling either ends without writing.
        /// </summary>
        private void click_export(object sender, RoutedEventArgs e)
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionResult selection;
            // StartUserInteraction lets the editor take input while this window is open; the using
            // block disposes the interaction even if GetSelection throws.
            using (EditorUserInteraction interaction = editor.StartUserInteraction(this))
            {
                selection = editor.GetSelection();
                interaction.End();
            }
            // Any status other than OK, such as a cancelled selection, ends here and nothing is
            // written.
            if (selection.Status != PromptStatus.OK) return;
            string fileName = FileSavePathAsker.ShowSaveDialog("kml", "", Title);
            // An empty path means the save dialog was dismissed, so nothing is exported.
            if (fileName == "") return;
            mainVM.Export(fileName, selection.Value.GetObjectIds());
        }
        #endregion
        #region Localization
        /// <summary>
        /// Each text is looked up by its numeric key and passed through SlotHolder076.FormatValue;
        /// each line sets a different control, so their order does not matter.
        /// </summary>
        private void localize_Controls()
        {
            optionCheckBox1.Content = SlotHolder076.FormatValue(StringTable.Lookup(52210));
            optionCheckBox2.Content = SlotHolder076.FormatValue(StringTable.Lookup(52229));
            optionCheckBox3.Content = SlotHolder076.FormatValue(StringTable.Lookup(52248));
            optionCheckBox6.Content = SlotHolder076.FormatValue(StringTable.Lookup(52267));
            optionCheckBox7.Content = SlotHolder076.FormatValue(StringTable.Lookup(52286));
            optionCheckBox8.Content = SlotHolder076.FormatValue(StringTable.Lookup(52305));
            optionCheckBox4.Content = SlotHolder076.FormatValue(StringTable.Lookup(52324));
            optionCheckBox5.Content = SlotHolder076.FormatValue(StringTable.Lookup(52343));
            optionCheckBox9.Content = SlotHolder076.FormatValue(StringTable.Lookup(52362));
            optionCheckBox10.Content = SlotHolder076.FormatValue(StringTable.Lookup(52381));
            optionCheckBox11.Content = SlotHolder076.FormatValue(StringTable.Lookup(52402));
            optionCheckBox12.Content = SlotHolder076.FormatValue(StringTable.Lookup(52423));
            optionCheckBox14.Content = SlotHolder076.FormatValue(StringTable.Lookup(52444));
            optionCheckBox13.Content = SlotHolder076.FormatValue(StringTable.Lookup(52465));
            optionGroup1.Header = SlotHolder076.FormatValue(StringTable.Lookup(52486));
            optionGroup2.Header = SlotHolder076.FormatValue(StringTable.Lookup(52505));
            optionGroup3.Header = SlotHolder076.FormatValue(StringTable.Lookup(52524));
            captionLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(52543));
            Title = SlotHolder076.FormatValue(StringTable.Lookup(52562));
        }
        #endregion
    }
}
