/*
 * A WPF window for converting coordinates from an input CRS to an output CRS. The constructor
 * fills its captions from StringTable, colours the header and unit runs with a highlight brush,
 * and binds a fresh CoordsConvert_ViewModel as DataContext. Each select handler opens a modal
 * assignCRSView seeded from saved application settings. On confirmation it copies that dialog's
 * view model into this view model and saves the choice back to settings. The text handlers enable
 * each side's convert button only while the user is typing on that side.
 */
using Singletons;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CYLAVIO.Helpers;

namespace CYLAVIO.Views.CRS_Views
{
    public partial class CoordsConvert_View : Window
    {
        CoordsConvert_ViewModel myVM;
        /// <summary>
        /// Rebuilt from R, G and B only, so the brush is fully opaque whatever alpha
        /// Theme.HighlightColor has. It is static, so every window of this type shares one
        /// instance.
        /// </summary>
        static readonly Brush highlight = new SolidColorBrush(Color.FromRgb(Theme.HighlightColor.R, Theme.HighlightColor.G, Theme.HighlightColor.B));

        public CoordsConvert_View()
        {
            InitializeComponent();
            this.Title = StringTable.ReadInternedString(54857);
            fromFormatLabel.Content = StringTable.ReadInternedString(54876);
            toFormatLabel.Content = StringTable.ReadInternedString(54893);
            fromCaptionLabel.Content = StringTable.ReadInternedString(54910);
            toCaptionLabel.Content = StringTable.ReadInternedString(54927);

            // Clearing first makes each text block hold exactly one highlighted run instead of
            // adding to content set in markup.
            fromHeaderText.Inlines.Clear();
            fromHeaderText.Inlines.Add(new Run(StringTable.ReadInternedString(54944))
                                            { Foreground = highlight });
            toHeaderText.Inlines.Clear();
            toHeaderText.Inlines.Add(new Run(StringTable.ReadInternedString(54961))
                                            { Foreground = highlight });
            fromUnitText.Inlines.Clear();
            fromUnitText.Inlines.Add(new Run(StringTable.ReadInternedString(54978))
                                            { Foreground = highlight });
            toUnitText.Inlines.Clear();
            toUnitText.Inlines.Add(new Run(StringTable.ReadInternedString(54995))
                                            { Foreground = highlight });

            fromSuffixText.Text = StringTable.ReadInternedString(55012);
            toSuffixText.Text = StringTable.ReadInternedString(55029);
            closeButton.Content = StringTable.ReadInternedString(55046);
            DataContext = myVM = new CoordsConvert_ViewModel();
            // This is only assigned when the view model has none yet, which lets the view model
            // close this window without holding a reference to it.
            if (myVM.CloseAction == null) myVM.CloseAction = new Action(Close);
        }
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void selectInputCRS_Click(object sender, EventArgs e)
        {
            CYLAVIO.Helpers.CC_Settings.inCRS = Properties.Settings.Default.CC_inCRS;
            assignCRSView host = new assignCRSView($"{StringTable.ReadInternedString(54717)}", Properties.Settings.Default.CC_inCRS_Def, Properties.Settings.Default.CC_inCRS, true);
            host.vm.settings = Properties.Settings.Default.CC_inCRS;

            // The dialog is seeded with the CRS component stored under the saved component key, so
            // it reopens on the previous choice.
            host.vm.BindWithSettings(myVM.CRS_Components[Properties.Settings.Default.CC_inCRS_Cmpnt]);

            // Setting Owner keeps the modal dialog tied to this window.
            host.Owner = this;
            bool? dView = host.ShowDialog();

            // ShowDialog returns false or null when the dialog is dismissed without confirming,
            // and then the view model and settings stay unchanged.
            if (dView == true)
            {
                myVM.CC_host_inCRS_Cmpnt = host.vm;
                myVM.CC_inCRS_Name = myVM.CC_host_inCRS_Cmpnt.ToString();
                myVM.CC_inCRS_Assigned = true;
                // The selections are persisted with Save, so the next dialog and the next session
                // start from them.
                Properties.Settings.Default.CC_inCRS = host.vm.selectedCRS;
                Properties.Settings.Default.CC_inCRS_Def = host.vm.selectedCountry;
                Properties.Settings.Default.CC_fromXCoord_Unit = host.vm.selLANNODEX.ToString();
                Properties.Settings.Default.Save();
            }
        }

        private void selectOutputCRS_Click(object sender, EventArgs e)
        {
            assignCRSView host = new assignCRSView($"{StringTable.ReadInternedString(54717)}", 
                                                    Properties.Settings.Default.CC_outCRS_Def, Properties.Settings.Default.CC_outCRS, false);
            host.vm.settings = Properties.Settings.Default.CC_outCRS;

            host.vm.BindWithSettings(myVM.CRS_Components[Properties.Settings.Default.CC_outCRS_Cmpnt]);

            host.Owner = this;
            bool? dView = host.ShowDialog();
            if (dView == true)
            {
                myVM.CC_host_outCRS_Cmpnt = host.vm;
                myVM.CC_outCRS_Name = myVM.CC_host_outCRS_Cmpnt.ToString();
                myVM.CC_outCRS_Assigned = true;
                Properties.Settings.Default.CC_outCRS = host.vm.selectedCRS;
                Properties.Settings.Default.CC_outCRS_Def = host.vm.selectedCountry;
                Properties.Settings.Default.CC_toXCoord_Unit = host.vm.selLANNODEX.ToString();
                Properties.Settings.Default.Save();
            }

        }

        private void FromTxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The button is reset to disabled and re-enabled only if keyboard focus is inside
            // either input box. Text written by code while the user is focused elsewhere therefore
            // leaves it disabled.
            fromConvertButton.IsEnabled = false;

            if (fromTextBoxOne.IsKeyboardFocusWithin)
            {
                fromConvertButton.IsEnabled = true;
            }

            if (fromTextBoxTwo.IsKeyboardFocusWithin)
            {
                fromConvertButton.IsEnabled = true;
            }
        }

        private void ToTxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This mirrors the input side: if the from side's conversion writes into these boxes
            // while focus is on the from boxes, toConvertButton stays disabled.
            toConvertButton.IsEnabled = false;

            if (toTextBoxOne.IsKeyboardFocusWithin)
            {
                toConvertButton.IsEnabled = true;
            }

            if (toTextBoxTwo.IsKeyboardFocusWithin)
            {
                toConvertButton.IsEnabled = true;
            }
        }
    }
}
