/*
 * Window for cadaster display settings held in an LSM_Settings_VM. The constructor binds the view
 * model, sets the initial combo selection and gives the view model a way to close the window. Each
 * colour button handler opens a Teigha colour dialog and turns the chosen palette index into RGB.
 * It then paints the clicked button with that colour and stores both the Teigha colour and the WPF
 * brush on the view model. The colour handlers follow the same steps and differ only in which view
 * model properties they write.
 */
using LanlaZa.Windows;
using CYLAVIO.ViewModels.Cadaster_VMs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = Teigha.Colors.Color;


namespace CYLAVIO.Views.Cadaster_Views
{

    public partial class LSM_Settings_View : Window
    {
        /// <summary>
        /// Created with the field, so the view model exists before the constructor binds it and
        /// handlers read or write it.
        /// </summary>
        private LSM_Settings_VM vm = new LSM_Settings_VM();
        public LSM_Settings_View()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML bindings resolve against this view model
            // instance.
            DataContext = vm;
            // The combo's first selection is copied directly from the view model's stored edge
            // value rather than left to a binding.
            ParcelColorCombo.SelectedItem = vm.selEdgeLANNODEX;
            // An action the view model already holds is kept; otherwise it gets this window's
            // Close, so view model code can close the window.
            if (vm.CloseAction == null) vm.CloseAction = Close;
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            // Closes the window directly, without going through vm.CloseAction.
            Close();
        }
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Parcel ID colour picker: a cancelled dialog or a ByLayer/ByBlock choice leaves the
        /// button and view model unchanged.
        /// </summary>
        private void ParcelIDColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog obj = new ColorDialog();
            Button btn = sender as Button;
            var res = obj.DoModal();
            if (res == Teigha.UI.MessageBoxResult.Cancel)
            {

            }
            else
            {
                // ByLayer and ByBlock are not fixed palette entries, so returning here keeps them
                // out of the index conversion and RGB lookup below.
                if (obj.Color.IsByLayer || obj.Color.IsByBlock) 
                {
                    return; 
                }
                short color = obj.Color.ColorIndex;
                // Convert.ToByte throws OverflowException for an index below 0 or above 255.
                byte rgbColors = Convert.ToByte(color);
                int rgbHex = Teigha.Colors.EntityColor.LookUpRgb(rgbColors);
                // The palette colour is packed as 0xRRGGBB, so rcolor takes the low (blue) byte
                // and bcolor the red one; index 1 gives red 255.
                long rcolor = (long)(rgbHex & 0xFF);
                long gcolor = (long)(rgbHex & 0xFF00) >> 8;
                long bcolor = (long)(rgbHex & 0xFF0000) >> 16;
                // prc is the Teigha colour kept for drawing; its RGB value is copied into a WPF
                // colour for the button just below.
                Color prc = Color.FromRgb((byte)bcolor, (byte)gcolor, (byte)rcolor);
                btn.Background = new SolidColorBrush((System.Windows.Media.Color.FromRgb(prc.ColorValue.R, prc.ColorValue.G, prc.ColorValue.B)));
                vm.acColorParcelID = prc;
                // The cast holds because Background was just set to a SolidColorBrush; the view
                // model and the button then share that one brush object.
                vm.colorParcelIDBrush = (SolidColorBrush)btn.Background;
            }

        }
        /// <summary>
        /// Same steps as the parcel ID picker, writing the area colour and brush instead.
        /// </summary>
        private void AreaColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog obj = new ColorDialog();
            Button btn = sender as Button;
            var res = obj.DoModal();
            if (res == Teigha.UI.MessageBoxResult.Cancel)
            {

            }
            else
            {
                if (obj.Color.IsByLayer || obj.Color.IsByBlock)
                {
                    return;
                }
                short color = obj.Color.ColorIndex;
                byte rgbColors = Convert.ToByte(color);
                int rgbHex = Teigha.Colors.EntityColor.LookUpRgb(rgbColors);
                long rcolor = (long)(rgbHex & 0xFF);
                long gcolor = (long)(rgbHex & 0xFF00) >> 8;
                long bcolor = (long)(rgbHex & 0xFF0000) >> 16;
                Color prc = Color.FromRgb((byte)bcolor, (byte)gcolor, (byte)rcolor);
                btn.Background = new SolidColorBrush((System.Windows.Media.Color.FromRgb(prc.ColorValue.R, prc.ColorValue.G, prc.ColorValue.B)));
                vm.acColorArea = prc;
                vm.colorAreaBrush = (SolidColorBrush)btn.Background;
            }
        }

        /// <summary>
        /// Same steps as the parcel ID picker, writing the edge colour and brush instead.
        /// </summary>
        private void EdgesColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog obj = new ColorDialog();
            Button btn = sender as Button;
            var res = obj.DoModal();
            if (res == Teigha.UI.MessageBoxResult.Cancel)
            {

            }
            else
            {
                if (obj.Color.IsByLayer || obj.Color.IsByBlock)
                {
                    return;
                }
                short color = obj.Color.ColorIndex;
                byte rgbColors = Convert.ToByte(color);
                int rgbHex = Teigha.Colors.EntityColor.LookUpRgb(rgbColors);
                long rcolor = (long)(rgbHex & 0xFF);
                long gcolor = (long)(rgbHex & 0xFF00) >> 8;
                long bcolor = (long)(rgbHex & 0xFF0000) >> 16;
                Color prc = Color.FromRgb((byte)bcolor, (byte)gcolor, (byte)rcolor);
                btn.Background = new SolidColorBrush((System.Windows.Media.Color.FromRgb(prc.ColorValue.R, prc.ColorValue.G, prc.ColorValue.B)));
                vm.acColorEdges = prc;
                vm.colorEdgesBrush = (SolidColorBrush)btn.Background;
            }
        }

        /// <summary>
        /// Same steps as the parcel ID picker for the highlight colour, and it also keeps the
        /// palette index.
        /// </summary>
        private void HighlightColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog obj = new ColorDialog();
            Button btn = sender as Button;
            var res = obj.DoModal();
            if (res == Teigha.UI.MessageBoxResult.Cancel)
            {

            }
            else
            {
                if (obj.Color.IsByLayer || obj.Color.IsByBlock)
                {
                    return;
                }
                short color = obj.Color.ColorIndex;
                byte rgbColors = Convert.ToByte(color);
                int rgbHex = Teigha.Colors.EntityColor.LookUpRgb(rgbColors);
                long rcolor = (long)(rgbHex & 0xFF);
                long gcolor = (long)(rgbHex & 0xFF00) >> 8;
                long bcolor = (long)(rgbHex & 0xFF0000) >> 16;
                Color prc = Color.FromRgb((byte)bcolor, (byte)gcolor, (byte)rcolor);
                btn.Background = new SolidColorBrush((System.Windows.Media.Color.FromRgb(prc.ColorValue.R, prc.ColorValue.G, prc.ColorValue.B)));
                vm.acColorHighlight = prc;
                vm.colorHighlight = (SolidColorBrush)btn.Background;
                // Of the colour handlers, only this one also stores the palette index on the view
                // model.
                vm.acColorIndexHighlight = prc.ColorIndex;
            }

        }
    }
}
