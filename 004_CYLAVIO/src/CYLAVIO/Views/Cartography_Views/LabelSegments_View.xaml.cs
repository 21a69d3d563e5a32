/*
 * Code-behind for a window whose constructor fills every label, radio button, title and button
 * caption with looked-up text, then binds a freshly created LabelSegments_VM as the data context
 * and hands it the window's Close method. After that the window only reacts to UI events. A close
 * click shuts it, and text changes in five numeric boxes decide from their validation state
 * whether OK is enabled. Colour buttons open a colour picker and paint themselves with the chosen
 * index colour.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Windows;
using Singletons;
using CYLAVIO.ViewModels;

namespace CYLAVIO.Views.Cartography_Views;

/// <summary>
///     Interaction logic for LabelSegments_View.xaml
/// </summary>
public partial class LabelSegments_View : Window
{
    /// <summary>
    /// Created once in the constructor and kept as the DataContext for the window's lifetime.
    /// </summary>
    private LabelSegments_VM viewModel;

    public LabelSegments_View()
    {
        InitializeComponent();
        // Each caption is fetched from StringTable by a fixed numeric id and passed through
        // SlotHolder076.FormatValue before ContentControlTextSetter puts it on the control, so
        // changing an id changes only that control's text.
        ContentControlTextSetter.Apply(SegmentLabel1, SlotHolder076.FormatValue(StringTable.Lookup(64076)));
        ContentControlTextSetter.Apply(SegmentLabel2, SlotHolder076.FormatValue(StringTable.Lookup(64095)));
        ContentControlTextSetter.Apply(SegmentLabel3, SlotHolder076.FormatValue(StringTable.Lookup(64114)));
        ContentControlTextSetter.Apply(SegmentLabel4, SlotHolder076.FormatValue(StringTable.Lookup(64133)));
        ContentControlTextSetter.Apply(SegmentLabel5, SlotHolder076.FormatValue(StringTable.Lookup(64152)));
        ContentControlTextSetter.Apply(SegmentLabel6, SlotHolder076.FormatValue(StringTable.Lookup(64171)));
        ContentControlTextSetter.Apply(SegmentLabel7, SlotHolder076.FormatValue(StringTable.Lookup(64190)));
        ContentControlTextSetter.Apply(SegmentLabel8, SlotHolder076.FormatValue(StringTable.Lookup(64209)));
        ContentControlTextSetter.Apply(SegmentLabel9, SlotHolder076.FormatValue(StringTable.Lookup(64228)));
        ContentControlTextSetter.Apply(SegmentLabel10, SlotHolder076.FormatValue(StringTable.Lookup(64247)));
        ContentControlTextSetter.Apply(SegmentLabel11, SlotHolder076.FormatValue(StringTable.Lookup(64268)));
        ContentControlTextSetter.Apply(SegmentLabel12, SlotHolder076.FormatValue(StringTable.Lookup(64289)));
        ContentControlTextSetter.Apply(SegmentLabel13, SlotHolder076.FormatValue(StringTable.Lookup(64310)));
        ContentControlTextSetter.Apply(SegmentLabel14, SlotHolder076.FormatValue(StringTable.Lookup(64331)));
        ContentControlTextSetter.Apply(SegmentLabel15, SlotHolder076.FormatValue(StringTable.Lookup(64352)));
        ContentControlTextSetter.Apply(SegmentRadio1, SlotHolder076.FormatValue(StringTable.Lookup(64373)));
        ContentControlTextSetter.Apply(SegmentRadio2, SlotHolder076.FormatValue(StringTable.Lookup(64390)));
        ContentControlTextSetter.Apply(SegmentRadio3, SlotHolder076.FormatValue(StringTable.Lookup(64407)));
        ContentControlTextSetter.Apply(SegmentRadio4, SlotHolder076.FormatValue(StringTable.Lookup(64424)));
        ContentControlTextSetter.Apply(SegmentRadio5, SlotHolder076.FormatValue(StringTable.Lookup(64441)));
        ContentControlTextSetter.Apply(SegmentRadio6, SlotHolder076.FormatValue(StringTable.Lookup(64458)));
        ContentControlTextSetter.Apply(SegmentRadio7, SlotHolder076.FormatValue(StringTable.Lookup(64475)));
        ContentControlTextSetter.Apply(SegmentRadio8, SlotHolder076.FormatValue(StringTable.Lookup(64492)));
        ContentControlTextSetter.Apply(SegmentRadio9, SlotHolder076.FormatValue(StringTable.Lookup(64509)));
        ContentControlTextSetter.Apply(SegmentRadio10, SlotHolder076.FormatValue(StringTable.Lookup(64526)));
        ContentControlTextSetter.Apply(SegmentRadio11, SlotHolder076.FormatValue(StringTable.Lookup(64545)));
        ContentControlTextSetter.Apply(SegmentRadio12, SlotHolder076.FormatValue(StringTable.Lookup(64564)));
        // The title goes through the same lookup and formatting but is assigned directly, because
        // Title is a string property rather than control content.
        Title = SlotHolder076.FormatValue(StringTable.Lookup(64583));
        ContentControlTextSetter.Apply(OkButton, SlotHolder076.FormatValue(StringTable.Lookup(33642)));
        ContentControlTextSetter.Apply(CloseButton, SlotHolder076.FormatValue(StringTable.Lookup(33653)));
        // The view model is built after all captions are set and becomes the binding source for
        // the XAML.
        viewModel = new LabelSegments_VM();
        DataContext = viewModel;
        // CloseAction is filled in only when the view model has none, so an action already present
        // is kept; once set, the view model can close this window by invoking it.
        if (viewModel.CloseAction == null)
        {
            viewModel.CloseAction = new Action(Close);
        }
    }

    private void click_close(object sender, RoutedEventArgs e)
    {
        // Closes the window directly rather than going through the view model's CloseAction.
        Close();
    }

    private void ComboBox_Loaded(object sender, RoutedEventArgs e)
    {
    }

    private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
    {
        // OK starts enabled and is turned off when any of the five number boxes reports a
        // validation error; the else-if chain stops at the first error found, and the order of the
        // checks does not change the result.
        OkButton.IsEnabled = true;
        if (Validation.GetHasError(NumberTextBox5))
            OkButton.IsEnabled = false;
        else if (Validation.GetHasError(NumberTextBox1))
            OkButton.IsEnabled = false;
        else if (Validation.GetHasError(NumberTextBox3))
            OkButton.IsEnabled = false;
        else if (Validation.GetHasError(NumberTextBox2))
            OkButton.IsEnabled = false;
        else if (Validation.GetHasError(NumberTextBox4))
            OkButton.IsEnabled = false;
    }

    private void Color_Click(object sender, RoutedEventArgs e)
    {
        ColorDialog dialog = new ColorDialog();
        Button button = sender as Button;
        var activeDocument = global::LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        Teigha.DatabaseServices.Database database = activeDocument.Database;
        Editor editor = global::LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
        // Cancelling the dialog, or picking a colour that is not an index colour, leaves the
        // button unchanged.
        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
        }
        else if (!dialog.Color.IsByAci)
        {
        }
        else
        {
            short colorIndex = dialog.Color.ColorIndex;
            // LookUpRgb packs the index colour's red, green and blue into one int, and the masks
            // and shifts below unpack it; for example 0xFF8040 gives blue 0x40, green 0x80 and red
            // 0xFF.
            int rgb = Teigha.Colors.EntityColor.LookUpRgb(Convert.ToByte(colorIndex));
            long blue = rgb & 0xFF;
            long green = (rgb & 0xFF00) >> 8;
            long red = rgb >> 16;
            // Only the clicked button's background records the choice; the colour index itself is
            // not stored anywhere here.
            button.Background = new SolidColorBrush(Color.FromRgb((byte)red, (byte)green, (byte)blue));
            // Regenerates the active drawing's display after a colour has been applied.
            editor.Regen();
        }
    }
}
