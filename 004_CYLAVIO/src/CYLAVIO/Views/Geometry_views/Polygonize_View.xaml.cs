/*
 * A dialog window that sets its captions from the localized Language resources, wraps the given
 * object ids in a Polygonize_VM used as the data context, and lets the user pick a main color and
 * a boundary color. Each color handler opens the CAD color dialog, paints the chosen color on the
 * clicked button as a WPF brush, and stores the CAD color on the view model, both in its own
 * property and in TestAci. Checking the draw-boundary box shows the boundary color panel, and
 * unchecking it collapses the panel. The window closes from its close button or when the view
 * model invokes CloseAction.
 */
using Application = LanlaZa.ApplicationServices.Application;
using CYLAVIO.ViewModels.Geometry_VMs;
using System;
using System.Windows.Controls;

using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Colors = Teigha.Colors;
using Color = Teigha.Colors.Color;
using ColorDialog = LanlaZa.Windows.ColorDialog;
using ObjectId = Teigha.DatabaseServices.ObjectId;
using Windows = LanlaZa.Windows;

namespace CYLAVIO.Views.Geometry_views
{
    /// <summary>
    /// Interaction logic for Polygonize_View.xaml
    /// </summary>
    public partial class Polygonize_View : Window
    {
        /// <summary>
        /// Created in the constructor; both color handlers write the picked colors into it.
        /// </summary>
        Polygonize_VM viewModel;

        public Polygonize_View(ObjectId[] ids)
        {
            this.InitializeComponent();

            TooltipButton.Content = CYLAVIO.Resources.Language.Color;
            CloseButton.Content = CYLAVIO.Resources.Language.Close;
            ExtraCheckBox.Content = CYLAVIO.Resources.Language.Polygonize_05;
            ChkDrawBoundary.Content = CYLAVIO.Resources.Language.DrawBoundary;
            OptionCheckBox.Content = CYLAVIO.Resources.Language.Color1;
            MajorColorLabel.Content = CYLAVIO.Resources.Language.Color;
            BoundaryColorLabel.Content = CYLAVIO.Resources.Language.BoundaryColor;


            viewModel = new Polygonize_VM(ids);
            this.DataContext = viewModel;
            // CloseAction is set only when the view model has none, so an action it already holds
            // is kept.
            if (viewModel.CloseAction == null)
                viewModel.CloseAction = new Action(this.Close);
        }

        private void ChkDrawBoundary_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            BoundaryPanel.Visibility = System.Windows.Visibility.Visible;
        }

        private void ChkDrawBoundary_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Collapsed rather than Hidden, so the panel takes no layout space while the box is
            // unchecked.
            BoundaryPanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void click_close(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Pops out the color selection dialog. Sets the background color of the button and the major color of the view model.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MajorColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Windows.ColorDialog cd = new Windows.ColorDialog();
            // The clicked button, whose background is repainted to show the chosen color.
            Button button = sender as Button;

            var clrResult = cd.showDialog();
            // A cancelled dialog (false or null result) leaves the button and view model
            // unchanged.
            if (clrResult != true)
                return;

            var CadObject = cd.Color;
            // ByColor, ByAci and ByLayer colors all go on to the Rgb conversion below; ByBlock
            // returns without changing anything; any other color method is converted from its
            // color index.
            if (CadObject.ColorMethod != Colors.ColorMethod.ByColor && CadObject.ColorMethod != Colors.ColorMethod.ByAci)
            {
                if (CadObject.ColorMethod != Colors.ColorMethod.ByLayer)
                {
                    if (CadObject.ColorMethod == Colors.ColorMethod.ByBlock)
                    {
                    }
                    else
                    {
                        // The index is turned into a packed integer whose lowest byte is passed as
                        // blue, the next as green and the third as red, so 0x112233 gives red
                        // 0x11, green 0x22, blue 0x33.
                        short colorIndex = CadObject.ColorIndex;
                        var colorByte = Color.ColorIndexToColor(colorIndex);
                        var colorInt = Convert.ToInt32(colorByte);
                        long r = colorInt & 0xFF;
                        long g = (colorInt & 0xFF00) >> 8;
                        long b = colorInt >> 16;
                        Colors.Color CCor = Color.FromRgb((byte)b, (byte)g, (byte)r);
                        button.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)b, (byte)g, (byte)r));
                        viewModel.MajorColor = CCor;
                        viewModel.TestAci = CCor;
                    }
                    // Returning here keeps the Rgb assignments below from overwriting what the
                    // index path set.
                    return;
                }
            }
            // Rgb is read as red in bits 16–23, green in 8–15 and blue in 0–7, and each byte cast
            // drops the higher bits, so 0xFF8000 gives red 255, green 128, blue 0.
            var rgb = CadObject.Rgb;
            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
            button.Background = new SolidColorBrush(color);
            // Unlike the index path, the dialog's own color object is stored, keeping its color
            // method.
            viewModel.MajorColor = CadObject;
            viewModel.TestAci = CadObject;
        }

        /// <summary>
        /// Pops out the color selection dialog. Sets the boundary color to what the user selects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BoundaryColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same steps as MajorColor_Click, except that the result goes into BoundaryColor;
            // TestAci ends up holding whichever of the two colors was picked last.
            Windows.ColorDialog cd = new Windows.ColorDialog();
            Button button = sender as Button;

            var clrResult = cd.showDialog();
            if (clrResult != true)
                return;

            var CadObject = cd.Color;
            if (CadObject.ColorMethod != Colors.ColorMethod.ByColor && CadObject.ColorMethod != Colors.ColorMethod.ByAci)
            {
                if (CadObject.ColorMethod != Colors.ColorMethod.ByLayer)
                {
                    if (CadObject.ColorMethod == Colors.ColorMethod.ByBlock)
                    {
                    }
                    else
                    {
                        short colorIndex = CadObject.ColorIndex;
                        var colorByte = Color.ColorIndexToColor(colorIndex);
                        var colorInt = Convert.ToInt32(colorByte);
                        long r = colorInt & 0xFF;
                        long g = (colorInt & 0xFF00) >> 8;
                        long b = colorInt >> 16;
                        Colors.Color CCor = Color.FromRgb((byte)b, (byte)g, (byte)r);
                        button.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)b, (byte)g, (byte)r));
                        viewModel.BoundaryColor = CCor;
                        viewModel.TestAci = CCor;
                    }
                    return;
                }
            }
            var rgb = CadObject.Rgb;
            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
            button.Background = new SolidColorBrush(color);
            viewModel.BoundaryColor = CadObject;
            viewModel.TestAci = CadObject;
        }
    }
}
