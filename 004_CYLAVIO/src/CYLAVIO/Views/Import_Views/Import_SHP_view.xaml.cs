/*
 * Collects the options for importing the vector file at the given path and keeps them in an
 * Import_SHP_VM. That view model is built once and set as the DataContext, so the XAML bindings
 * read and write the same object the handlers use. The constructor shows or hides option groups
 * from flags on the view model, enables the main grid from the count returned by readFile, and
 * fills every heading and label with localized text. The checkbox handlers push or reload the
 * bound text box values and then recompute the import button's state from the validation errors of
 * six text boxes. Choosing a symbol opens a modal PointSymbolView and copies its Base64 symbol
 * string into the view model and a preview image.
 */
using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Views.Cartography_Views;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace CYLAVIO.Views.Import_Views
{
    /*普通矢量类*/
    public partial class Import_SHP_view : Window
    {        
        /// <summary>
        /// Assigned once in the constructor and used by every handler; it is the same instance as
        /// the DataContext, so values stored here land on the object the bindings use.
        /// </summary>
        Import_SHP_VM vm;
     

        /// <summary>
        /// The path is passed on to the view model together with true; the window itself never
        /// reads the file.
        /// </summary>
        public Import_SHP_view(string filepath)
        { 
            this.InitializeComponent();

            // The view model must exist before the DataContext is set and before the visibility
            // lines below read its flags.
            vm = new Import_SHP_VM(filepath, true);

            this.DataContext = vm;

            // When AttributeDisplay0 is true, the section A and offset groups are collapsed. When
            // TransDisplay0 is true, the symbol and font groups are shown. ShpcodeDisplay0 alone
            // decides the hatch group.
            sectionGroupA.Visibility = vm.AttributeDisplay0 ? Visibility.Collapsed : Visibility.Visible;
            symbolGroup.Visibility = vm.TransDisplay0 ? Visibility.Visible : Visibility.Collapsed;
            hatchGroup.Visibility = vm.ShpcodeDisplay0 ? Visibility.Visible : Visibility.Collapsed;
            offsetGroup.Visibility = vm.AttributeDisplay0 ? Visibility.Collapsed : Visibility.Visible;
            fontGroup.Visibility = vm.TransDisplay0 ? Visibility.Visible : Visibility.Collapsed;
            // Hidden rather than Collapsed keeps the checkbox's space in the layout, so the
            // neighbouring controls do not move when it is not shown.
            applyCheckBox.Visibility = vm.CreditPointVisibility ? Visibility.Visible : Visibility.Hidden;

            // Only the item count is used: with 0 or 1 items the whole content grid is disabled,
            // and with 2 or more it is enabled.
            var fileParts = BridgeTranslation.FormatConvert.readFile().ToList();
           
            contentGrid.IsEnabled = fileParts.Count > 1;

            this.Title = LanguageManager.GetString("ImportInfo");

            // Each heading follows the same pattern: clear any inlines from the XAML, then add one
            // bold Run with the localized text, so the heading shows only that string.
            headerText.Inlines.Clear();
            Run headerRun = new Run(LanguageManager.GetString("TransType"));
            headerRun.FontWeight = FontWeights.Bold;
            headerText.Inlines.Add(headerRun);

            headerLabelOne.Content = LanguageManager.GetString("SrcVectorProjection");
            headerLabelThree.Content = LanguageManager.GetString("TargetVectorProjection");
            headerLabelTwo.Content = LanguageManager.GetString("Projection");

            secondaryText.Inlines.Clear();
            Run secondaryRun = new Run(LanguageManager.GetString("ImportUnion"));
            secondaryRun.FontWeight = FontWeights.Bold;
            secondaryText.Inlines.Add(secondaryRun);

            applyCheckBox.Content = LanguageManager.GetString("CanTPO");
            labelCheckBox.Content = LanguageManager.GetString("ImportWithLabel");
            hatchCheckBox.Content = LanguageManager.GetString("FillSymbol");

            fontText.Inlines.Clear();
            Run fontRun = new Run(LanguageManager.GetString("AttributeCharset"));
            fontRun.FontWeight = FontWeights.Bold;
            fontText.Inlines.Add(fontRun);

            offsetText.Inlines.Clear();
            Run offsetRun = new Run(LanguageManager.GetString("TransPrecision"));
            offsetRun.FontWeight = FontWeights.Bold;
            offsetText.Inlines.Add(offsetRun);

            sectionTextA.Inlines.Clear();
            Run sectionRun = new Run(LanguageManager.GetString("MostOpt"));
            sectionRun.FontWeight = FontWeights.Bold;
            sectionTextA.Inlines.Add(sectionRun);

            symbolText.Inlines.Clear();
            Run symbolRun = new Run(LanguageManager.GetString("NodeSymbol"));
            symbolRun.FontWeight = FontWeights.Bold;
            symbolText.Inlines.Add(symbolRun);

            labelText.Inlines.Clear();
            Run labelRun = new Run(LanguageManager.GetString("LabelSet"));
            labelRun.FontWeight = FontWeights.Bold;
            labelText.Inlines.Add(labelRun);

            optionRadioA.Content = LanguageManager.GetString("PointSymbol");
            optionRadioB.Content = LanguageManager.GetString("LineSymbol");
            optionRadioC.Content = LanguageManager.GetString("SurfaceLine");
            labelRadioA.Content = LanguageManager.GetString("RadioUnion");
            labelRadioB.Content = LanguageManager.GetString("RadioSplit");
            symbolLabel.Content = LanguageManager.GetString("PatternName");
            hatchLabel.Content = LanguageManager.GetString("Hatchbasicinfo");
            hatchSpacingLabel.Content = LanguageManager.GetString("HatchInterval");
            hatchAngleLabel.Content = LanguageManager.GetString("HatchAngle");
            hatchWidthLabel.Content = LanguageManager.GetString("PatternRotation");
            labelFontLabel.Content = LanguageManager.GetString("LabelField");
            labelSizeLabel.Content = LanguageManager.GetString("Labelbasicinfo");
            labelColorLabel.Content = LanguageManager.GetString("LabelColor");
            fontNameLabel.Content = LanguageManager.GetString("FontName");
            fontSizeLabel.Content = LanguageManager.GetString("FontSize");
            offsetXLabel.Content = LanguageManager.GetString("OffsetX");
            offsetYLabel.Content = LanguageManager.GetString("OffsetY");
            symbolSelectorButton.Content = LanguageManager.GetString("SelectSymbol");
            importButton.Content = LanguageManager.GetString("Confirm_Import");
            closeButton.Content = LanguageManager.GetString("Close");

            hatchText.Inlines.Clear();
            Run hatchRun = new Run(LanguageManager.GetString("HatchSet"));
            hatchRun.FontWeight = FontWeights.Bold;
            hatchText.Inlines.Add(hatchRun);

            labelVisibleCheckBox.Content = LanguageManager.GetString("ShowLabel");
            // The style combo's text is set to a fixed value instead of a localized string.
            labelStyleCombo.Text = "Standard";

            // Set after all texts are assigned, so the window sizes itself to fit the localized
            // strings.
            this.SizeToContent = SizeToContent.WidthAndHeight;

            // Only assigned when the view model has not supplied an action already, which lets the
            // view model close this window through CloseAction.
            if (vm.CloseAction == null) vm.CloseAction = new Action(Close);
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the point symbol picker as a modal child of this window. The result is used only
        /// when ShowDialog returns true; false or null, as on cancel, leaves the preview and the
        /// view model unchanged.
        /// </summary>
        private void SymbolSelector_Click(object sender, EventArgs e)
        {
            PointSymbolView symbolview = new PointSymbolView("");       
            symbolview.Owner = this;
            bool? result = symbolview.ShowDialog();
            if (result == true)
            {
                var brush = new ImageBrush();
                // The chosen string is trimmed and Base64-decoded, the bytes are turned into a
                // point symbol, and that symbol is turned into a bitmap. A string that is not
                // valid Base64 makes Convert.FromBase64String throw a FormatException here.
                brush.ImageSource = DrawingConvertor.ConvertToBitmapImage(DrawingConvertor.ConvertByteToPointSymBoll(Convert.FromBase64String(symbolview.vm.PointSymbolString.Trim())));
                this.symbolImage.Source = brush.ImageSource;
                vm.PointSymbolString = symbolview.vm.PointSymbolString;
            }       
        }

        /// <summary>
        /// Starts from enabled and disables the button if any of the six boxes reports a validation
        /// error, so the order of the checks does not matter. For example, if only hatchAngleBox is
        /// invalid, the button ends up disabled.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            importButton.IsEnabled = true;

            if (Validation.GetHasError(labelSizeBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(hatchAngleBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(hatchSpacingBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(fontStyleBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(offsetYBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(fontSizeBox))
            {
                importButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Restyles the combo's toggle button border with the system ControlDark and Window colors,
        /// but only for a visible combo box that has at least one item.
        /// </summary>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox.Visibility == Visibility.Visible)
            {
                if (comboBox.Items.Count > 0)
                {
                    var childTemplate = comboBox.Template;
                    // FindName looks up names inside the combo box's template. If the template has
                    // no part named ToggleButton, the combo box keeps its default look.
                    var toggleButton = childTemplate.FindName("ToggleButton", comboBox) as ToggleButton;
                    if (toggleButton != null)
                    {
                        var toggleTemplate = toggleButton.Template;
                        var border = toggleTemplate.FindName("templateRoot", toggleButton) as Border;
                        border.BorderBrush = new SolidColorBrush(SystemColors.ControlDarkColor);
                        border.Background = new SolidColorBrush(SystemColors.WindowColor);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the four label-related text boxes from their bound view model values, discarding
        /// any text typed but not yet pushed. A box without a Text binding is skipped by the null
        /// check.
        /// </summary>
        private void LABEL_UnChecked(object sender, RoutedEventArgs e)
        {
            BindingExpression bind = BindingOperations.GetBindingExpression(labelSizeBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateTarget();
            }

            bind = BindingOperations.GetBindingExpression(fontSizeBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateTarget();
            }

            bind = BindingOperations.GetBindingExpression(offsetYBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateTarget();
            }

            bind = BindingOperations.GetBindingExpression(fontStyleBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateTarget();
            }



            // This check runs after the reloads, so it sees the boxes as they are once reloaded.
            // The hatch boxes are included too, so a hatch error still blocks the import while
            // labels are turned off.
            importButton.IsEnabled = true;
            if (Validation.GetHasError(labelSizeBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(hatchAngleBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(hatchSpacingBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(fontStyleBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(offsetYBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(fontSizeBox))
            {
                importButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Pushes the current text of the four label boxes into the view model. The push runs the
        /// bindings' validation, so invalid values get flagged as soon as labels are turned on.
        /// </summary>
        private void LABEL_Checked(object sender, RoutedEventArgs e)
        {
            BindingExpression bind = BindingOperations.GetBindingExpression(labelSizeBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateSource();//更新源
            }

            bind = BindingOperations.GetBindingExpression(fontSizeBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateSource();//更新源
            }

            bind = BindingOperations.GetBindingExpression(offsetYBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateSource();//更新源
            }

            bind = BindingOperations.GetBindingExpression(fontStyleBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateSource();//更新源
            }



            // The same six-box check as in the other handlers, now run against the validation
            // state produced by the pushes above.
            importButton.IsEnabled = true;
            if (Validation.GetHasError(labelSizeBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(hatchAngleBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(hatchSpacingBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(fontStyleBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(offsetYBox))
            {
                importButton.IsEnabled = false;
            }
            if (Validation.GetHasError(fontSizeBox))
            {
                importButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Reloads the hatch spacing and angle boxes from the view model. Unlike the label
        /// handlers, this one does not recompute whether the import button is enabled.
        /// </summary>
        private void HATCH_UnChecked(object sender, RoutedEventArgs e)
        {
            BindingExpression bind = BindingOperations.GetBindingExpression(hatchSpacingBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateTarget();
            }
            bind = BindingOperations.GetBindingExpression(hatchAngleBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateTarget();
            }
        }

        /// <summary>
        /// Pushes the current spacing and angle text into the view model, which runs the bindings'
        /// validation for those two boxes. The import button's state is not recomputed here.
        /// </summary>
        private void HATCH_Checked(object sender, RoutedEventArgs e)
        {

            BindingExpression bind = BindingOperations.GetBindingExpression(hatchSpacingBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateSource();//更新源
            }


            bind = BindingOperations.GetBindingExpression(hatchAngleBox, TextBox.TextProperty);
            if (bind != null)
            {
                bind.UpdateSource();//更新源
            }

        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

     
        /// <summary>
        /// Does the same as the EventArgs overload above: the decoded symbol becomes the preview
        /// image, and the undecoded, untrimmed string is what the view model stores for the import.
        /// </summary>
        private void SymbolSelector_Click(object sender, RoutedEventArgs e)
        {
            PointSymbolView symbolview = new PointSymbolView("");      
            symbolview.Owner = this;
            bool? result = symbolview.ShowDialog();
            if (result == true)
            {
                var brush = new ImageBrush();
                brush.ImageSource = DrawingConvertor.ConvertToBitmapImage(DrawingConvertor.ConvertByteToPointSymBoll(Convert.FromBase64String(symbolview.vm.PointSymbolString.Trim())));
                this.symbolImage.Source = brush.ImageSource;
                vm.PointSymbolString = symbolview.vm.PointSymbolString;
            }
        }


    }
}
