/*
 * Shows a window where the user sets contour-generation options for a list of TIN surfaces and
 * starts the drawing. The constructor sets every caption from the string table, makes a
 * ContoursModel the DataContext and fills the surface list. The color buttons read an ACI color
 * from a color dialog, paint the button with its RGB value and store it in the model. Radio-button
 * and text handlers re-run binding validation on related text boxes and enable or disable
 * OkButton. Button_Click writes the chosen surface name into the static TriFace.RecordName and
 * then calls TopographyCommands.DrawContours.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Teigha.Colors;
using CYLAVIO.Models.Topography;
using Singletons;

namespace CYLAVIO.Views.Topography_Views
{
    public partial class Gen_Contours_View : Window
    {
        /// <summary>
        /// Model built in the constructor and shared with the XAML bindings through DataContext;
        /// the color handlers write into it directly instead of through bindings.
        /// </summary>
        private ContoursModel _vm;

        public Gen_Contours_View(List<TinDataset> tds)
        {
            InitializeComponent();

            // Each caption is looked up by number in StringTable and passed through
            // SlotHolder076.FormatValue before it is shown; the XAML text, if any, is overwritten
            // here.
            IntervalGroupBox.Header = SlotHolder076.FormatValue(StringTable.Lookup(34253));
            ColorGroupBox.Header = SlotHolder076.FormatValue(StringTable.Lookup(34268));
            TitleLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(36071));
            HeightLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(34298));
            GridLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(34313));
            MinorLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(34328));
            IntervalLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(34484));
            LabelHeader.Content = SlotHolder076.FormatValue(StringTable.Lookup(34343));
            ColorHeader.Content = SlotHolder076.FormatValue(StringTable.Lookup(34358));
            MajorLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(34373));
            MinorColorLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(34388));
            SuffixLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(36090));
            UnitLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(36109));
            ValueLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(36128));
            StyleLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(36147));
            LayerLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(34467));
            TextStyleLabel.Content = SlotHolder076.FormatValue(StringTable.Lookup(36168));
            SingleHeightRadio.Content = SlotHolder076.FormatValue(StringTable.Lookup(34501));
            AtIntervalRadio.Content = SlotHolder076.FormatValue(StringTable.Lookup(34514));
            SingleRadio.Content = SlotHolder076.FormatValue(StringTable.Lookup(34527));
            LabelRadio.Content = SlotHolder076.FormatValue(StringTable.Lookup(34540));
            GradientRadio.Content = SlotHolder076.FormatValue(StringTable.Lookup(34553));
            LabelCheckBox.Content = SlotHolder076.FormatValue(StringTable.Lookup(36185));
            this.Title = SlotHolder076.FormatValue(StringTable.Lookup(36204));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.Lookup(33653));

            // Create the model and bind it to the view.
            _vm = new ContoursModel(tds);
            // From here on, every binding in the window resolves against this model, so the model
            // must exist before the combo box and handlers run.
            this.DataContext = _vm;

            // A close action is assigned only when the model has none, so one set inside
            // ContoursModel is kept; either way the model can close the window without holding a
            // reference to it.
            if (_vm.CloseAction == null)
                _vm.CloseAction = new Action(Close);
            // The surfaces to contour are listed by name; the first is chosen until another is picked.
            TemplateComboBox.ItemsSource = tds;
            // The path is resolved by name at runtime, so renaming TinDataset.Name leaves the list
            // blank instead of failing to compile.
            TemplateComboBox.DisplayMemberPath = "Name";
            // Index 0 pre-selects the first dataset in the list passed to the constructor.
            TemplateComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Closes the window without touching the model or drawing anything.
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void validateData(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Each color handler follows the same steps: show the dialog, accept only an ACI color,
        /// turn its index into RGB, paint the sender button and store the color twice in the model.
        /// </summary>
        private void MajorColor_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var colorDialog = new LanlaZa.Windows.ColorDialog();
            // Any result other than OK leaves the button and the model unchanged.
            if (colorDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            // True-color or book colors are ignored, because only an ACI index can be looked up
            // with EntityColor.LookUpRgb.
            if (!colorDialog.Color.IsByAci)
                return;
            // Convert.ToByte throws if the index is outside 0 to 255.
            byte colorIndex = Convert.ToByte(colorDialog.Color.ColorIndex);
            int lColor = EntityColor.LookUpRgb(colorIndex);
            // The packed value holds blue in the low byte, green in the next and red above that;
            // for 0xFF8040, blue = 0x40 (64), green = 0x80 (128), red = 0xFF (255).
            long blue = lColor & 0xFF;
            long green = (lColor & 0xFF00) >> 8;
            long red = lColor >> 16;
            // The casts to byte keep only the low eight bits of each channel.
            var contourMajorColor = Teigha.Colors.Color.FromRgb((byte)red, (byte)green, (byte)blue);
            // Same RGB as a WPF brush, so the button shows the picked color.
            button.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
            // The model gets both the packed ColorValue and the Teigha color object; keep the two
            // in step when changing either.
            _vm.ContourMajorColor = contourMajorColor.ColorValue;
            _vm.ContourMajorTeighaColor = contourMajorColor;
        }

        /// <summary>
        /// Same steps as MajorColor_Click, storing the minor contour color.
        /// </summary>
        private void MinorColor_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var colorDialog = new LanlaZa.Windows.ColorDialog();
            if (colorDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            if (!colorDialog.Color.IsByAci)
                return;
            byte colorIndex = Convert.ToByte(colorDialog.Color.ColorIndex);
            int lColor = EntityColor.LookUpRgb(colorIndex);
            long blue = lColor & 0xFF;
            long green = (lColor & 0xFF00) >> 8;
            long red = lColor >> 16;
            var contourMinorColor = Teigha.Colors.Color.FromRgb((byte)red, (byte)green, (byte)blue);
            button.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
            _vm.ContourMinorColor = contourMinorColor.ColorValue;
            _vm.ContourMinorTeighaColor = contourMinorColor;
        }

        /// <summary>
        /// Same steps as MajorColor_Click, storing the label color.
        /// </summary>
        private void LabelColor_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var colorDialog = new LanlaZa.Windows.ColorDialog();
            if (colorDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            if (!colorDialog.Color.IsByAci)
                return;
            byte colorIndex = Convert.ToByte(colorDialog.Color.ColorIndex);
            int lColor = EntityColor.LookUpRgb(colorIndex);
            long blue = lColor & 0xFF;
            long green = (lColor & 0xFF00) >> 8;
            long red = lColor >> 16;
            var contourLabelColor = Teigha.Colors.Color.FromRgb((byte)red, (byte)green, (byte)blue);
            button.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
            _vm.ContourLabelColor = contourLabelColor.ColorValue;
            _vm.ContourLabelTeighaColor = contourLabelColor;
        }

        /// <summary>
        /// OkButton is enabled first and then disabled if any of these ten boxes has a validation
        /// error, so it stays enabled only when all ten are valid.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.OkButton.IsEnabled = true;
            if (Validation.GetHasError(AtIntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(IntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(ValueTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(MinorTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(MajorTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(SingleHeightTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(LabelTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(GradientTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(LayerTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(SuffixTextBox))
                this.OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Only a ComboBox with more than six items is restyled; any other sender, or a shorter
        /// list, returns at once.
        /// </summary>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ComboBox comboBox) || comboBox.Items.Count <= 6)
                return;
            // Relies on the combo box template having a part named "toggleButton" whose own
            // template has a Border named "templateRoot"; with another template the as-casts give
            // null.
            ToggleButton templateChild1 = comboBox.Template.FindName("toggleButton", (FrameworkElement)comboBox) as ToggleButton;
            Border templateChild2 = templateChild1.Template.FindName("templateRoot", (FrameworkElement)templateChild1) as Border;
            // The Border gets a transparent edge and a white fill.
            templateChild2.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            templateChild2.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
        }

        /// <summary>
        /// UpdateSource writes the box text back to the model and runs the binding's validation, so
        /// the error state read below is current.
        /// </summary>
        private void singleHeight_UnChecked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpression1 = this.SingleHeightTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression1 != null)
                bindingExpression1.UpdateSource();
            // Nine boxes are checked here; SuffixTextBox, which TxtNumber_TextChanged also checks,
            // is not.
            this.OkButton.IsEnabled = true;
            if (Validation.GetHasError(AtIntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(IntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(ValueTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(SingleHeightTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(MajorTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(MinorTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(GradientTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(LabelTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(LayerTextBox))
                this.OkButton.IsEnabled = false;
        }

        /// <summary>
        /// ValidateWithoutUpdate refreshes the error state without writing the text into the model.
        /// </summary>
        private void singleHeight_Checked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpression = this.SingleHeightTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
                bindingExpression.ValidateWithoutUpdate();
            // Because each handler resets the button to enabled before checking, its state after
            // this event depends only on SingleHeightTextBox.
            this.OkButton.IsEnabled = true;
            if (Validation.GetHasError(SingleHeightTextBox))
                this.OkButton.IsEnabled = false;
        }

        /// <summary>
        /// The six boxes tied to the interval option push their text to the model and re-validate
        /// before the nine-box check below.
        /// </summary>
        private void atInterval_UnChecked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpression1 = this.IntervalTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression1 != null)
                bindingExpression1.UpdateSource();
            BindingExpression bindingExpression2 = this.MinorTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression2 != null)
                bindingExpression2.UpdateSource();
            BindingExpression bindingExpression3 = this.MajorTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression3 != null)
                bindingExpression3.UpdateSource();
            BindingExpression bindingExpression4 = this.LayerTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression4 != null)
                bindingExpression4.UpdateSource();
            BindingExpression bindingExpression5 = this.LabelTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression5 != null)
                bindingExpression5.UpdateSource();
            BindingExpression bindingExpression6 = this.GradientTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression6 != null)
                bindingExpression6.UpdateSource();
            // Same nine-box check as singleHeight_UnChecked.
            this.OkButton.IsEnabled = true;
            if (Validation.GetHasError(AtIntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(IntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(ValueTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(SingleHeightTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(MajorTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(MinorTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(GradientTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(LabelTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(LayerTextBox))
                this.OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Re-validates the same six boxes as atInterval_UnChecked, but without writing their text
        /// into the model.
        /// </summary>
        private void atInterval_Checked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpression1 = this.IntervalTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression1 != null)
                bindingExpression1.ValidateWithoutUpdate();
            BindingExpression bindingExpression2 = this.MinorTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression2 != null)
                bindingExpression2.ValidateWithoutUpdate();
            BindingExpression bindingExpression3 = this.MajorTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression3 != null)
                bindingExpression3.ValidateWithoutUpdate();
            BindingExpression bindingExpression4 = this.LabelTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression4 != null)
                bindingExpression4.ValidateWithoutUpdate();
            BindingExpression bindingExpression5 = this.GradientTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression5 != null)
                bindingExpression5.ValidateWithoutUpdate();
            BindingExpression bindingExpression6 = this.LayerTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression6 != null)
                bindingExpression6.ValidateWithoutUpdate();
            // After revalidating, only the interval-related boxes are consulted here.
            this.OkButton.IsEnabled = true;
            if (Validation.GetHasError(IntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(MinorTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(MajorTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(LabelTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(GradientTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(LayerTextBox))
                this.OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Pushes AtIntervalTextBox and ValueTextBox into the model and re-validates them before
        /// the check below.
        /// </summary>
        private void LABEL_UnChecked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpression1 = this.AtIntervalTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression1 != null)
                bindingExpression1.UpdateSource();
            BindingExpression bindingExpression2 = this.ValueTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression2 != null)
                bindingExpression2.UpdateSource();
            // Three boxes decide the button here: AtIntervalTextBox, IntervalTextBox and
            // ValueTextBox.
            this.OkButton.IsEnabled = true;
            if (Validation.GetHasError(AtIntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(IntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(ValueTextBox))
                this.OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Re-validates the same two boxes as LABEL_UnChecked without writing their text into the
        /// model, then applies the same three-box check.
        /// </summary>
        private void LABEL_Checked(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpression1 = this.AtIntervalTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression1 != null)
                bindingExpression1.ValidateWithoutUpdate();
            BindingExpression bindingExpression2 = this.ValueTextBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression2 != null)
                bindingExpression2.ValidateWithoutUpdate();
            this.OkButton.IsEnabled = true;
            if (Validation.GetHasError(AtIntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(IntervalTextBox))
                this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(ValueTextBox))
                this.OkButton.IsEnabled = false;
        }

        /// <summary>
        /// With no item selected, or an item that is not a TinDataset, the null-conditional makes
        /// RecordName null rather than throwing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The contours are drawn from the faces of the surface chosen in the list.
            TriFace.RecordName = (TemplateComboBox.SelectedItem as TinDataset)?.Name;
            // TriFace.RecordName is a static value that is written before this call, and the
            // window stays open after it.
            TopographyCommands.DrawContours();
        }

        private void GradientColor_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var colorDialog = new LanlaZa.Windows.ColorDialog();
            if (colorDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            if (!colorDialog.Color.IsByAci)
                return;
            byte colorIndex = Convert.ToByte(colorDialog.Color.ColorIndex);
            int lColor = EntityColor.LookUpRgb(colorIndex);
            long blue = lColor & 0xFF;
            long green = (lColor & 0xFF00) >> 8;
            long red = lColor >> 16;
            var contourRampColor = Teigha.Colors.Color.FromRgb((byte)red, (byte)green, (byte)blue);
            button.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
            _vm.ContourRampColor = contourRampColor.ColorValue;
            _vm.ContourRampTeighaColor = contourRampColor;
        }

        private void SingleColor_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var colorDialog = new LanlaZa.Windows.ColorDialog();
            if (colorDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            if (!colorDialog.Color.IsByAci)
                return;
            byte colorIndex = Convert.ToByte(colorDialog.Color.ColorIndex);
            int lColor = EntityColor.LookUpRgb(colorIndex);
            long blue = lColor & 0xFF;
            long green = (lColor & 0xFF00) >> 8;
            long red = lColor >> 16;
            var contourSingleColor = Teigha.Colors.Color.FromRgb((byte)red, (byte)green, (byte)blue);
            button.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
            _vm.ContourSingleColor = contourSingleColor.ColorValue;
            _vm.ContourSingleTeighaColor = contourSingleColor;
        }
    }
}
