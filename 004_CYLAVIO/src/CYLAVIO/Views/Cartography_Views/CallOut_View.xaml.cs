/*
 * A WPF window for editing a callout, whose on-screen text comes from StringTable by numeric id
 * and whose data and commands live in a CallOut_VM set as DataContext. Each constructor fills the
 * captions and enables the options group from crsAssigned. It then builds the view model with the
 * same flag and hands it the window's Close method, so the view model can shut the window. The
 * projection constructor also passes Projection and Lannodex to the view model. Event handlers
 * commit the Id text to its binding, record an export file path, restyle large combo box popups
 * and enable Save on edits.
 */
using Singletons;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.ViewModels.Cartography_VMs;
using Microsoft.Win32;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for CallOut_View
    /// </summary>
    public partial class CallOut_View : Window
    {
        #region ***************DECLARATIONS***************
        /// <summary>
        /// Created in each constructor before any handler can run; the handlers below read and
        /// write it, so they rely on construction having finished.
        /// </summary>
        CallOut_VM VM;
        #endregion


        #region ***************CONSTRUCTORS***************
        /// <summary>
        /// constructor with projection information
        /// </summary>
        /// <param name="prj"></param>
        /// <param name="lannodex"></param>
        public CallOut_View(bool crsAssigned, Projection prj, UnitLANNODEX lannodex)
        {
            //INITIALIZE VIEW
            InitializeComponent();

            #region LABELS
            // Each caption is looked up by numeric id; the other constructor repeats the same ids,
            // so a change to one caption must be made in both places.
            NumberLabel.Content = StringTable.ReadInternedString(59114);
            NameLabel.Content = StringTable.ReadInternedString(59135);
            IdLabel.Content = StringTable.ReadInternedString(59156);
            LatitudeLabel.Content = StringTable.ReadInternedString(59177);
            LongitudeLabel.Content = StringTable.ReadInternedString(59198);
            AltitudeLabel.Content = StringTable.ReadInternedString(59219);
            TypeLabel.Content = StringTable.ReadInternedString(59240);
            OwnerLabel.Content = StringTable.ReadInternedString(59261);
            RangeLabel.Content = StringTable.ReadInternedString(59282);
            BearingLabel.Content = StringTable.ReadInternedString(59303);
            UnitLabel.Content = StringTable.ReadInternedString(59326);
            DirectRadioButton.Content = StringTable.ReadInternedString(59349);
            RelativeRadioButton.Content = StringTable.ReadInternedString(59368);
            AbsoluteRadioButton.Content = StringTable.ReadInternedString(59387);
            ShowLabelsCheckBox.Content = StringTable.ReadInternedString(59406);
            ExportCheckBox.Content = StringTable.ReadInternedString(59427);
            AssignedCheckBox.Content = StringTable.ReadInternedString(59452);
            StatusText.Text = StringTable.ReadInternedString(59477);
            StatusText.Text = StringTable.ReadInternedString(59477);
            Title = StringTable.ReadInternedString(59498);
            #endregion

            #region BUTTONS
            SaveButton.Content = StringTable.ReadInternedString(33642);
            CloseButton.Content = StringTable.ReadInternedString(33653);
            #endregion

            #region CHECKBOXES

            #endregion

            #region GROUPBOXES
            // The options group can be used only when crsAssigned is true; the same flag is passed
            // to the view model below.
            OptionsGroup.IsEnabled = crsAssigned;
            #endregion

            //DEFINE VIEWS VIEW MODEL
            VM = new CallOut_VM(crsAssigned);
            // The view model becomes DataContext before Projection and Lannodex are set on it, so
            // bindings first read it without those values.
            DataContext = VM;

            //SET PROJECTION & UNIT
            VM.Projection = prj;
            // After Lannodex, the Close hook is filled only when the view model has none, so a
            // close action it set itself is kept.
            VM.Lannodex = lannodex;

            //END CONSTRUCTOR
            if (VM.Close == null) { VM.Close = Close; }
        }

        /// <summary>
        /// Constructor without projection information; the view model gets no Projection or Lannodex
        /// here.
        /// </summary>
        public CallOut_View(bool crsAssigned)
        {
            //INITIALIZE VIEW
            InitializeComponent();

            #region LABELS
            NumberLabel.Content = StringTable.ReadInternedString(59114);
            NameLabel.Content = StringTable.ReadInternedString(59135);
            IdLabel.Content = StringTable.ReadInternedString(59156);
            LatitudeLabel.Content = StringTable.ReadInternedString(59177);
            LongitudeLabel.Content = StringTable.ReadInternedString(59198);
            AltitudeLabel.Content = StringTable.ReadInternedString(59219);
            TypeLabel.Content = StringTable.ReadInternedString(59240);
            OwnerLabel.Content = StringTable.ReadInternedString(59261);
            RangeLabel.Content = StringTable.ReadInternedString(59282);
            BearingLabel.Content = StringTable.ReadInternedString(59303);
            UnitLabel.Content = StringTable.ReadInternedString(59326);
            DirectRadioButton.Content = StringTable.ReadInternedString(59349);
            RelativeRadioButton.Content = StringTable.ReadInternedString(59368);
            AbsoluteRadioButton.Content = StringTable.ReadInternedString(59387);
            ShowLabelsCheckBox.Content = StringTable.ReadInternedString(59406);
            ExportCheckBox.Content = StringTable.ReadInternedString(59427);
            AssignedCheckBox.Content = StringTable.ReadInternedString(59452);
            StatusText.Text = StringTable.ReadInternedString(59477);
            StatusText.Text = StringTable.ReadInternedString(59477);
            Title = StringTable.ReadInternedString(59498);
            #endregion

            #region BUTTONS
            SaveButton.Content = StringTable.ReadInternedString(33642);
            CloseButton.Content = StringTable.ReadInternedString(33653);
            #endregion

            #region CHECKBOXES
            // In this constructor the Assigned check box is set from crsAssigned in code.
            AssignedCheckBox.IsChecked = crsAssigned;
            #endregion

            #region GROUPBOXES
            OptionsGroup.IsEnabled = crsAssigned;
            #endregion

            //DEFINE VIEWS VIEW MODEL
            VM = new CallOut_VM(crsAssigned);
            // No Projection or Lannodex is given here, so the view model keeps whatever it holds
            // after construction; the Close hook follows the same rule as in the other
            // constructor.
            DataContext = VM;

            //END CONSTRUCTOR
            if (VM.Close == null) { VM.Close = Close; }
        }
        #endregion


        #region ***************CONTROL EVENTS***************

        /// <summary>
        /// CLOSE WINDOW
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void click_close(object sender, RoutedEventArgs e)
        {
            // This is also the method handed to VM.Close, so the view model closing the window
            // ends up here.
            this.Close();
        }

        private void ID_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Pushes the current Id text into its bound source at once, so the view model sees the
            // latest value when the check box changes, even if the binding's normal update has not
            // fired yet.
            BindingExpression bindingexpression = IdTextBox.GetBindingExpression(TextBox.TextProperty);

            // Returns early when the text box has no binding on Text, leaving nothing to push.
            if (bindingexpression == null) { return; }
            bindingexpression.UpdateSource();
        }

        private void ID_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same commit as the unchecked handler, so both check box states leave the view model
            // holding the current Id text.
            BindingExpression bindingexpression = IdTextBox.GetBindingExpression(TextBox.TextProperty);

            if (bindingexpression != null)
            {
                bindingexpression.UpdateSource();
            }
        }

        /// <summary>
        /// EXPORT DATA
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_Click(object sender, System.EventArgs e)
        {
            // The default file name and the file type filter both come from StringTable.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = StringTable.ReadInternedString(33236);
            saveFileDialog.Filter = StringTable.ReadInternedString(33245);

            //If file selected
            bool files = (bool)saveFileDialog.ShowDialog();

            // True only when the user confirmed a file; the chosen path goes to VM.Directory and
            // LocalDirectory marks it as picked by the user.
            if (files)
            {
                VM.Directory = saveFileDialog.FileName;
                VM.LocalDirectory = true;
            }
            else
            {
                // On cancel the export box is unticked so it does not stay checked without a
                // target, and the view model gets the dialog's file name with LocalDirectory
                // false.
                ExportCheckBox.IsChecked = false; //User close dialog
                VM.Directory = saveFileDialog.FileName;
                VM.LocalDirectory = false;
            }
        }
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            // Only lists with more than four items are restyled; for example, 5 items are restyled
            // while 4 keep the template's colors.
            if (comboBox.Items.Count > 4)
            {
                var template = comboBox.Template;
                // Template parts are found by names read from StringTable: first the toggle button
                // inside the combo box template, then the border inside the toggle button's own
                // template.
                var popupToggleButton = template.FindName(StringTable.ReadInternedString(33186), comboBox) as System.Windows.Controls.Primitives.ToggleButton;
                var popupTemplate = popupToggleButton.Template;
                var popupBorder = popupTemplate.FindName(StringTable.ReadInternedString(33211), popupToggleButton) as Border;

                //POPUP COLORS
                popupBorder.BorderBrush = new SolidColorBrush(SystemColors.ActiveBorderColor);
                // The border and background take system colors, so the popup follows the current
                // Windows color scheme.
                popupBorder.Background = new SolidColorBrush(SystemColors.WindowColor);
            }
        }

        /// <summary>
        /// TEXT CHANGED
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            //ENABLE OK BUTTON
            SaveButton.IsEnabled = true;

            // Any edit to the number text leaves Save enabled, whether or not the Id text box is
            // enabled.
            if (IdTextBox.IsEnabled == true) 
            { 
                SaveButton.IsEnabled = true;
            }
        }
        #endregion

    }
}
