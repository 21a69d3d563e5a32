/*
 * Runs a WPF dialog for editing a profile, with captions taken from CYLAVIO.Resources.Language.
 * Each constructor captions the tabs and controls, picks the starting tab from
 * TopographyCommands.SessionCount, and builds a Profile_Modify_VM from the result buffer, point
 * and object id. That VM becomes the DataContext and is shared by the handlers. The OK button
 * passes the VM to Singletons.CrossSectionBuilder2.ModifyProfileCommand, and the VM gets a Close
 * action that closes this window. TxtNumber_TextChanged enables or disables OK from the controls'
 * validation state, and Export_Click stores an export path and the AutoExport flag on the VM.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CYLAVIO.ViewModels.Topography_VMs;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Microsoft.Win32;
using Singletons;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// Interaction logic for Profile_Modify_View.xaml
    /// </summary>
    public partial class Profile_Modify_View : Window
    {

        /// <summary>
        /// Set by whichever constructor runs and used as the DataContext. TxtNumber_TextChanged and
        /// Export_Click read it, so they rely on a constructor having run first.
        /// </summary>
        private Profile_Modify_VM vm;

        /// <summary>
        /// This variant passes isXsec on to the view model and collapses the Z row (LabelAngleLabel
        /// and LabelAngleTextBox). It leaves ExportOptionCheckBox visible, unlike the
        /// three-argument constructor.
        /// </summary>
        public Profile_Modify_View(ResultBuffer rb, Point3d p, ObjectId id, bool isXsec)
        {
            // Must come before any named control is touched, because those fields are only filled
            // once the XAML has loaded.
            InitializeComponent();
            this.Title = CYLAVIO.Resources.Language.Profile;

            // Captions come from the resource on the right, and the control names often don't
            // match the text shown; GeometryOffsetLabel, for example, shows MemoPrefix. Search the
            // XAML by control name, not by caption.
            this.GeneralTab.Header = CYLAVIO.Resources.Language.General;
            this.GeometryTab.Header = CYLAVIO.Resources.Language.Tag;
            this.LayerTab.Header = CYLAVIO.Resources.Language.PrintAndRelease;
            this.LabelTab.Header = CYLAVIO.Resources.Language.Style;

            this.GeneralTitleText.Text = CYLAVIO.Resources.Language.ProfileInformation;
            this.GeneralNoteText.Text = CYLAVIO.Resources.Language.Note;
            this.GeneralNameLabel.Content = CYLAVIO.Resources.Language.ProfileStyle;
            this.GeneralUnitLabel.Content = CYLAVIO.Resources.Language.Unit;
            this.GeneralValueLabel.Content = CYLAVIO.Resources.Language.Value;
            this.GeneralTypeLabel.Content = CYLAVIO.Resources.Language.Type;
            this.GeneralWidthLabel.Content = CYLAVIO.Resources.Language.Width;
            this.GeneralHeightLabel.Content = CYLAVIO.Resources.Language.Height;

            this.GeometryTitleText.Text = CYLAVIO.Resources.Language.Geometry;
            this.GeometryEnabledCheckBox.Content = CYLAVIO.Resources.Language.SameAsMemo;
            this.GeometryOffsetLabel.Content = CYLAVIO.Resources.Language.MemoPrefix;
            this.GeometryDepthLabel.Content = CYLAVIO.Resources.Language.MemoSuffix;
            this.GeometryClosedCheckBox.Content = CYLAVIO.Resources.Language.ShowTitle;
            this.GeometryAngleLabel.Content = CYLAVIO.Resources.Language.Title;
            this.GeometryLengthLabel.Content = CYLAVIO.Resources.Language.Prefix;
            this.GeometryRadiusLabel.Content = CYLAVIO.Resources.Language.Tag;
            this.GeometryCountLabel.Content = CYLAVIO.Resources.Language.Suffix;

            this.LayerTitleText.Text = CYLAVIO.Resources.Language.Layer;
            this.LayerVisibleCheckBox.Content = CYLAVIO.Resources.Language.WithBlock;
            this.LayerNameLabel.Content = CYLAVIO.Resources.Language.Plot;
            this.LayerLockedCheckBox.Content = CYLAVIO.Resources.Language.WithXData;
            this.LayerPrintCheckBox.Content = CYLAVIO.Resources.Language.WithXDataToLayer;
            this.LayerColorLabel.Content = CYLAVIO.Resources.Language.Excel;
            this.LayerHatchCheckBox.Content = CYLAVIO.Resources.Language.AutoExport;
            this.LabelStyleGroupBox.Header = CYLAVIO.Resources.Language.LabelStyle;
            this.LabelStyleFontLabel.Content = CYLAVIO.Resources.Language.Format;
            this.LabelStyleSizeLabel.Content = CYLAVIO.Resources.Language.Size;
            this.LabelStyleColorLabel.Content = CYLAVIO.Resources.Language.Color;
            this.LabelStyleOffsetLabel.Content = CYLAVIO.Resources.Language.Offset;

            this.LabelTitleText.Text = CYLAVIO.Resources.Language.Label;
            this.LabelPrefixLabel.Content = CYLAVIO.Resources.Language.ScalingSetting;
            this.LabelSuffixLabel.Content = CYLAVIO.Resources.Language.ViewportScale;
            this.LabelFormatLabel.Content = CYLAVIO.Resources.Language.Center;
            // These three captions are literal letters, not resource strings, so they stay the
            // same in every language.
            this.LabelSuffixTextLabel.Content = "X";
            this.LabelPrecisionLabel.Content = "Y";
            this.LabelAngleLabel.Content = "Z";
            this.LabelBoldCheckBox.Content = CYLAVIO.Resources.Language.Bold;
            this.LabelCaptionLabel.Content = CYLAVIO.Resources.Language.Angle;
            // In a WPF Label with string content, an underscore marks the next character as its
            // access key. The underscore itself is not shown, and Alt with that letter moves focus
            // to the label's target.
            this.LabelDecimalLabel.Content = "_" + CYLAVIO.Resources.Language.LineEnd;
            this.LabelHeightLabel.Content = CYLAVIO.Resources.Language.Length;
            this.LabelUnitLabel.Content = CYLAVIO.Resources.Language.LineStart;
            this.LabelAlignLabel.Content = CYLAVIO.Resources.Language.Alignment;
            this.ExportCheckBox.Content = CYLAVIO.Resources.Language.Export;
            this.ExportOptionCheckBox.Content = CYLAVIO.Resources.Language.ExportOption;

            // Because the Z field is collapsed, TxtNumber_TextChanged skips it, and a validation
            // error left in it cannot disable OK in this variant.
            this.LabelAngleLabel.Visibility = System.Windows.Visibility.Collapsed;
            this.LabelAngleTextBox.Visibility = System.Windows.Visibility.Collapsed;
            this.MainTabControl.SelectedIndex = TopographyCommands.SessionCount;

            this.OkButton.Content = CYLAVIO.Resources.Language.OK;
            this.CloseButton.Content = CYLAVIO.Resources.Language.Cancel;

            // The VM is created after captioning and assigned to DataContext right after, so the
            // XAML bindings resolve against this instance.
            this.vm = new Profile_Modify_VM(rb, p, id, isXsec);
            this.DataContext = vm;
            // This handler only passes the captured vm to ModifyProfileCommand and does not call
            // Close itself. Any closing after OK goes through vm.Close.
            this.OkButton.Click += (s, e) => Singletons.CrossSectionBuilder2.ModifyProfileCommand(vm);
            // A Close action the view model already holds is kept. Only when it is null does the
            // VM get this window's Close, so it can shut the dialog when it finishes.
            if (this.vm.Close == null)
                this.vm.Close = new Action(this.Close);

        }
        /// <summary>
        /// Same captions as the other constructor, but the view model is built without isXsec.
        /// ExportOptionCheckBox is collapsed here, and the Z row stays visible, so it takes part in
        /// validation.
        /// </summary>
        public Profile_Modify_View(ResultBuffer rb, Point3d p, ObjectId id)
        {
            InitializeComponent();

            this.GeneralTab.Header = CYLAVIO.Resources.Language.General;
            this.GeometryTab.Header = CYLAVIO.Resources.Language.Tag;
            this.LayerTab.Header = CYLAVIO.Resources.Language.PrintAndRelease;
            this.LabelTab.Header = CYLAVIO.Resources.Language.Style;

            this.GeneralTitleText.Text = CYLAVIO.Resources.Language.ProfileInformation;
            this.GeneralNoteText.Text = CYLAVIO.Resources.Language.Note;
            this.GeneralNameLabel.Content = CYLAVIO.Resources.Language.ProfileStyle;
            this.GeneralUnitLabel.Content = CYLAVIO.Resources.Language.Unit;
            this.GeneralValueLabel.Content = CYLAVIO.Resources.Language.Value;
            this.GeneralTypeLabel.Content = CYLAVIO.Resources.Language.Type;
            this.GeneralWidthLabel.Content = CYLAVIO.Resources.Language.Width;
            this.GeneralHeightLabel.Content = CYLAVIO.Resources.Language.Height;

            this.GeometryTitleText.Text = CYLAVIO.Resources.Language.Geometry;
            this.GeometryEnabledCheckBox.Content = CYLAVIO.Resources.Language.SameAsMemo;
            this.GeometryOffsetLabel.Content = CYLAVIO.Resources.Language.MemoPrefix;
            this.GeometryDepthLabel.Content = CYLAVIO.Resources.Language.MemoSuffix;
            this.GeometryClosedCheckBox.Content = CYLAVIO.Resources.Language.ShowTitle;
            this.GeometryAngleLabel.Content = CYLAVIO.Resources.Language.Title;
            this.GeometryLengthLabel.Content = CYLAVIO.Resources.Language.Prefix;
            this.GeometryRadiusLabel.Content = CYLAVIO.Resources.Language.Tag;
            this.GeometryCountLabel.Content = CYLAVIO.Resources.Language.Suffix;

            this.LayerTitleText.Text = CYLAVIO.Resources.Language.Layer;
            this.LayerVisibleCheckBox.Content = CYLAVIO.Resources.Language.WithBlock;
            this.LayerNameLabel.Content = CYLAVIO.Resources.Language.Plot;
            this.LayerLockedCheckBox.Content = CYLAVIO.Resources.Language.WithXData;
            this.LayerPrintCheckBox.Content = CYLAVIO.Resources.Language.WithXDataToLayer;
            this.LayerColorLabel.Content = CYLAVIO.Resources.Language.Excel;
            this.LayerHatchCheckBox.Content = CYLAVIO.Resources.Language.AutoExport;
            this.LabelStyleGroupBox.Header = CYLAVIO.Resources.Language.LabelStyle;
            this.LabelStyleFontLabel.Content = CYLAVIO.Resources.Language.Format;
            this.LabelStyleSizeLabel.Content = CYLAVIO.Resources.Language.Size;
            this.LabelStyleColorLabel.Content = CYLAVIO.Resources.Language.Color;
            this.LabelStyleOffsetLabel.Content = CYLAVIO.Resources.Language.Offset;

            this.LabelTitleText.Text = CYLAVIO.Resources.Language.Label;
            this.LabelPrefixLabel.Content = CYLAVIO.Resources.Language.ScalingSetting;
            this.LabelSuffixLabel.Content = CYLAVIO.Resources.Language.ViewportScale;
            this.LabelFormatLabel.Content = CYLAVIO.Resources.Language.Center;
            this.LabelSuffixTextLabel.Content = "X";
            this.LabelPrecisionLabel.Content = "Y";
            this.LabelAngleLabel.Content = "Z";
            this.LabelBoldCheckBox.Content = CYLAVIO.Resources.Language.Bold;
            this.LabelCaptionLabel.Content = CYLAVIO.Resources.Language.Angle;
            this.LabelDecimalLabel.Content = "_" + CYLAVIO.Resources.Language.LineEnd;
            this.LabelHeightLabel.Content = CYLAVIO.Resources.Language.Length;
            this.LabelUnitLabel.Content = CYLAVIO.Resources.Language.LineStart;
            this.LabelAlignLabel.Content = CYLAVIO.Resources.Language.Alignment;
            this.ExportCheckBox.Content = CYLAVIO.Resources.Language.Export;
            this.ExportOptionCheckBox.Content = CYLAVIO.Resources.Language.ExportOption;

            this.Title = CYLAVIO.Resources.Language.Profile;

            this.OkButton.Content = CYLAVIO.Resources.Language.OK;
            this.CloseButton.Content = CYLAVIO.Resources.Language.Cancel;

            this.ExportOptionCheckBox.Visibility = System.Windows.Visibility.Collapsed;
            // Uses the same starting-tab rule as the other constructor.
            this.MainTabControl.SelectedIndex = TopographyCommands.SessionCount;

            this.vm = new Profile_Modify_VM(rb, p, id);
            this.DataContext = vm;
            this.OkButton.Click += (s, e) => Singletons.CrossSectionBuilder2.ModifyProfileCommand(vm);
            if (this.vm.Close == null)
                this.vm.Close = new Action(this.Close);
        }

        /// <summary>
        /// Cancel path. It closes the window without calling ModifyProfileCommand.
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Recomputes OK from scratch on every call: it enables OK first, then any checked control
        /// with a validation error disables it. Groups are checked only while their BaseData flag
        /// is true. For example, if IsLayerVisible is false, an error in LayerNameTextBox leaves OK
        /// enabled. If IsGeometryClosed is true and only GeometryCountTextBox has an error, OK ends
        /// disabled.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Starting from enabled lets OK turn back on once the last error clears, since every
            // check below can only set it to false.
            this.OkButton.IsEnabled = true;
            // These general fields and the type combo box are always checked, whatever the flags
            // are.
            if (Validation.GetHasError(this.GeneralNameTextBox)) this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(this.GeneralValueTextBox)) this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(this.GeneralHeightTextBox)) this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(this.GeneralTypeComboBox)) this.OkButton.IsEnabled = false;

            // The offset and depth fields count only while IsGeometryEnabled is set.
            if (this.vm.BaseData.IsGeometryEnabled)
            {
                if (Validation.GetHasError(this.GeometryOffsetTextBox)) this.OkButton.IsEnabled = false;
                if (Validation.GetHasError(this.GeometryDepthTextBox)) this.OkButton.IsEnabled = false;
            }

            // The angle, radius and count fields count only while IsGeometryClosed is set.
            // GeometryLengthTextBox is not in this list, so its errors never affect OK.
            if (this.vm.BaseData.IsGeometryClosed)
            {
                if (Validation.GetHasError(this.GeometryAngleTextBox)) this.OkButton.IsEnabled = false;
                if (Validation.GetHasError(this.GeometryRadiusTextBox)) this.OkButton.IsEnabled = false;
                if (Validation.GetHasError(this.GeometryCountTextBox)) this.OkButton.IsEnabled = false;
            }

            // The layer name counts only while IsLayerVisible is true.
            if (this.vm.BaseData.IsLayerVisible)
            {
                if (Validation.GetHasError(this.LayerNameTextBox)) this.OkButton.IsEnabled = false;
            }

            // The layer colour field counts only while IsLayerPrinted is true.
            if (this.vm.BaseData.IsLayerPrinted)
            {
                if (Validation.GetHasError(this.LayerColorTextBox)) this.OkButton.IsEnabled = false;
            }

            // The four label-style fields are checked unconditionally.
            if (Validation.GetHasError(this.LabelStyleColorTextBox)) this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(this.LabelStyleSizeTextBox)) this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(this.LabelStyleFontTextBox)) this.OkButton.IsEnabled = false;
            if (Validation.GetHasError(this.LabelStyleOffsetTextBox)) this.OkButton.IsEnabled = false;

            // The label fields count only while IsLabelShown is true.
            if (this.vm.BaseData.IsLabelShown)
            {
                if (Validation.GetHasError(this.LabelPrefixTextBox)) this.OkButton.IsEnabled = false;
                if (Validation.GetHasError(this.LabelSuffixTextBox)) this.OkButton.IsEnabled = false;
                if (Validation.GetHasError(this.LabelHeightTextBox)) this.OkButton.IsEnabled = false;
                if (Validation.GetHasError(this.LabelCaptionTextBox)) this.OkButton.IsEnabled = false;
                if (Validation.GetHasError(this.LabelUnitTextBox)) this.OkButton.IsEnabled = false;
                // The precision and Z fields are checked only while they are Visible, so a hidden
                // field cannot keep OK disabled.
                if (this.LabelPrecisionTextBox.Visibility == System.Windows.Visibility.Visible)
                {
                    if (Validation.GetHasError(this.LabelPrecisionTextBox)) this.OkButton.IsEnabled = false;
                }
                if (this.LabelAngleTextBox.Visibility == System.Windows.Visibility.Visible)
                {
                    if (Validation.GetHasError(this.LabelAngleTextBox)) this.OkButton.IsEnabled = false;
                }
            }
        }





        private void UpdateLabelStyle_click(object sender, SelectionChangedEventArgs e)
        {
        }
        private void PART_EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Records an export target on the view model. If the box is checked and the user picks a
        /// file, FilePath gets that name and AutoExport becomes true. In every other case the box
        /// is unticked and AutoExport becomes false, so AutoExport is true only right after a file
        /// was chosen. FilePath is not cleared on cancel and keeps any earlier value.
        /// </summary>
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();

            // SaveFileDialog expects description|pattern pairs and throws when an ill-formed
            // filter string is assigned, so the localized resource must keep that form in every
            // language.
            dlg.Filter = CYLAVIO.Resources.Language.ExcelFileFilter;
            dlg.Title = CYLAVIO.Resources.Language.Export;
            // ShowDialog returns a nullable bool. Only true means a file name was chosen; false
            // and null are both treated as cancelled. Unticking the box asks for no file.
            bool? b = this.ExportCheckBox.IsChecked == true ? dlg.ShowDialog() : false;

            // Comparing against true is needed because b is a nullable bool. Null here falls to
            // the else branch just like false.
            if (b == true)
            {
                this.vm.FilePath = dlg.FileName;
                this.vm.AutoExport = true;
            }
            else
            {
                // Setting IsChecked from code keeps the box in step with AutoExport after a
                // cancelled dialog. If the box was already unchecked, this just assigns the same
                // value again.
                this.ExportCheckBox.IsChecked = false;
                this.vm.AutoExport = false;
            }

        }
    }
}
