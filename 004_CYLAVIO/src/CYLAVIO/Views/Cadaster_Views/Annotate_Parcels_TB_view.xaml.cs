/*
 * A WPF window that collects settings for annotating parcels into an Annotate_Parcels_TB_VM and
 * hands that view model to Singletons.PolylineCutter.AnnotateParcels when OK is clicked. The
 * constructor picks the validation rule on the number text box from the cadaster NumericValue
 * setting, and the radio buttons swap that rule later. The angle button lets the user pick an
 * angle in the active drawing and writes it back to the view model in degrees.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using CYLAVIO.ViewModels.Cadaster_VMs;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using X = Xceed.Wpf.Toolkit;
using StkGeometry = Teigha.Geometry;

namespace CYLAVIO.Views.Cadaster_Views
{
    /// <summary>
    /// Interaction logic for Annotate_Parcels_TB_view.xaml
    /// </summary>
    public partial class Annotate_Parcels_TB_view : Window
    {
        /// <summary>
        /// Created in the constructor and shared by every handler, which read and write its
        /// properties, so it is the single state between the window, the OK action and the close
        /// request.
        /// </summary>
        private Annotate_Parcels_TB_VM DataContext_Value;

        public Annotate_Parcels_TB_view()
        {
            InitializeComponent();
            bool numSetting = CYLAVIO.Settings.Cadaster_Settings.NumericValue;
            // This relies on the XAML binding NumberTextBox.Text; without one, GetBinding returns
            // null and the next line throws.
            Binding binding = BindingOperations.GetBinding(this.NumberTextBox, TextBox.TextProperty);
            // Clearing first keeps exactly one rule on the binding, chosen by the setting below.
            binding.ValidationRules.Clear();

            if (numSetting)
            {
                PositiveIntegerValidationRule validationRule = new PositiveIntegerValidationRule();
                binding.ValidationRules.Add(validationRule);
            }
            else
            {
                AutoAnnotateValidationRule validationRule = new AutoAnnotateValidationRule();
                binding.ValidationRules.Add(validationRule);
            }

            var be = this.NumberTextBox.GetBindingExpression(TextBox.TextProperty);
            if (be != null)
            {
                // Re-reads the bound source into the text box so it reflects the binding after the
                // rule change.
                be.UpdateTarget();
            }

            DataContext_Value = new Annotate_Parcels_TB_VM();
            DataContext = DataContext_Value;
            // The lambda passes the same view model instance, so AnnotateParcels sees whatever the
            // radios, text boxes and angle pick have written to it by the time OK is pressed.
            OkButton.Click += (s, e) => Singletons.PolylineCutter.AnnotateParcels(DataContext_Value);
            // Close is attached only when RequestClose has no handler yet, letting the view model
            // close this window by raising it.
            if (DataContext_Value.RequestClose == null)
            {
                DataContext_Value.RequestClose += Close;
            }
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Each radio click replaces the rule on the number binding, so the check always
            // matches the current choice, and tells the view model which labels to write: the
            // first button numbers the lots, the second letters them.
            Binding binding = BindingOperations.GetBinding(this.NumberTextBox, TextBox.TextProperty);
            binding.ValidationRules.Clear();
            RadioButton rb = sender as RadioButton;
            DataContext_Value.IsAlphabetic = rb == SecondRadioButton;
            DataContext_Value.NumericValue = !DataContext_Value.IsAlphabetic;
            if (DataContext_Value.IsAlphabetic)
            {
                AutoAnnotateValidationRule validationRule = new AutoAnnotateValidationRule();
                binding.ValidationRules.Add(validationRule);
            }
            else
            {
                PositiveIntegerValidationRule validationRule = new PositiveIntegerValidationRule();
                binding.ValidationRules.Add(validationRule);
            }

            var be = this.NumberTextBox.GetBindingExpression(TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }
            this.OkButton.IsEnabled = true;

            if (this.NumberTextBox.IsFocused)
            {
                this.OkButton.IsEnabled = true;
            }
            else if (this.AltNumberTextBox.IsFocused)
            {
                this.OkButton.IsEnabled = true;
            }
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox cboboxLayer = sender as ComboBox;

            // Only a combo box with more than two items is restyled; it reaches into its template
            // by the names "toggleButton" and "templateRoot", which must exist there or FindName
            // returns null.
            if (cboboxLayer.Items.Count > 2)
            {
                ControlTemplate template = cboboxLayer.Template as ControlTemplate;
                ToggleButton tButton = template.FindName("toggleButton", cboboxLayer) as ToggleButton;
                ControlTemplate tButtonTemplate = tButton.Template as ControlTemplate;
                Border border = tButtonTemplate.FindName("templateRoot", tButton) as Border;
                border.Background = new SolidColorBrush(Singletons.WhiteMediaColourProvider.GetValue());
                border.BorderBrush = new SolidColorBrush(Singletons.LightGrayMediaColourProvider.GetValue());
            }
        }

        private void getAngle_Click(object sender, EventArgs e)
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;
            Database db = doc.Database;
            // The interaction is tied to this window so the user can pick in the drawing while it
            // is open; the finally block disposes it on every exit, including the early return.
            EditorUserInteraction eUserInter = editor.StartUserInteraction(this);

            try
            {
                PromptAngleOptions pAngleOptions = new PromptAngleOptions("\nSelect first point:");
                PromptDoubleResult pDoubleResult = editor.GetAngle(pAngleOptions);
                // A cancelled or failed prompt returns here and leaves txtAngle unchanged.
                if (pDoubleResult.Status != PromptStatus.OK) return;
                // The picked angle arrives in radians and is turned into degrees, then rounded with
                // Math.Round to 2 places; for example, an angle of π/2 stores "90".
                DataContext_Value.txtAngle = Math.Round(pDoubleResult.Value * 180 / Math.PI, 2).ToString();
                // End is called only on the success path; Dispose in finally still runs
                // afterwards.
                eUserInter.End();
            }
            finally
            {
                if (eUserInter != null)
                {
                    eUserInter.Dispose();
                }
            }
        }

        private void getPreview_Click(object sender, EventArgs e)
        {
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit in the number box enables OK, whichever text box has focus.
            this.OkButton.IsEnabled = true;

            if (this.NumberTextBox.IsFocused)
            {
                this.OkButton.IsEnabled = true;
            }
            else if (this.AltNumberTextBox.IsFocused)
            {
                this.OkButton.IsEnabled = true;
            }
        }
    }
}
