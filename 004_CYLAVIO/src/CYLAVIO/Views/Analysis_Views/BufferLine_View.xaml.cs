/*
 * Dialog for buffer lines: builds a BufferLineModel from the given drawing ObjectIds and binds it
 * as the DataContext. It fills the combo box with three string-table entries and sets every
 * caption through SlotHolder076.FormatValue. The OK button is enabled or disabled as the number
 * text changes, and a click on OK runs vm.DrawBuffers. The model gets the window's Close method as
 * its CloseAction so it can close the dialog itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Singletons;


namespace CYLAVIO.Views.Analysis_Views
{
  public partial class BufferLine_View : Window
  {
    BufferLineModel vm;
    public BufferLine_View(Teigha.DatabaseServices.ObjectId[] ids)
    {
      InitializeComponent();

      // The model is created before DataContext is set, so the bindings never see a null source.
      vm = new BufferLineModel(ids);
      string[] myitems = new[]{StringTable.ReadInternedString(71066),
                                       StringTable.ReadInternedString(71075),
                                       StringTable.ReadInternedString(71086)};
      blockComboBox.ItemsSource = myitems as IEnumerable<string>;

      headerLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(71095));
      infoLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(71112));
      firstCheckBox.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(71129));
      secondCheckBox.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(71146));
      okButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33642));
      closeButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33653));
      Title = SlotHolder076.FormatValue(StringTable.ReadInternedString(71163));

      // Set default value
      vm.SelectedOption = Enumerable.Last<string>((IEnumerable<string>)myitems);

      // Set after SelectedOption, so the combo box shows the last item as its default as soon as
      // the bindings attach.
      DataContext = vm;
      // A CloseAction the model already holds is kept; only a missing one is replaced with this
      // window's Close.
      if (vm.CloseAction is null)
        vm.CloseAction = new Action(Close);
    }

    private void Window_Activated(object sender, EventArgs e)
    {
      // When the current state equals one stored constant, it is switched to another; focus is
      // requested on every activation either way.
      if ((int)WindowState == ResourceConstants.ReadInt32(42684))
      {
        WindowState = (WindowState)ResourceConstants.ReadInt32(42688);
      }

      Focus();
    }

    /// <summary>
    /// OK is enabled only while the text passes TextBoxNumberValidator.IsDecimal, so invalid input cannot be
    /// confirmed with the default button.
    /// </summary>
    private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
    {
      var textBox = sender as System.Windows.Controls.TextBox;
      int isDec;
      // IsDecimal only picks which of two stored integers is used. The button state then rests on
      // whether the picked value is non-zero.
      isDec = TextBoxNumberValidator.IsDecimal(textBox) ? ResourceConstants.ReadInt32(42696)
                                     : ResourceConstants.ReadInt32(42692);

      okButton.IsEnabled = isDec != 0;
    }

    private void click_close(object sender, RoutedEventArgs e) { Close(); }

    /// <summary>
    /// OK does not close the window, so the dialog stays open after drawing unless the model calls
    /// CloseAction.
    /// </summary>
    private void click_ok(object sender, RoutedEventArgs e) { vm.DrawBuffers(); }

    private void ComboBox_Loaded(object sender, RoutedEventArgs e)
    {
      var c = sender as System.Windows.Controls.ComboBox;
      // Runs on Loaded so the template is applied and FindName can reach its named parts. Styling
      // is skipped when the item count does not exceed the stored threshold.
      if (c.Items.Count > ResourceConstants.ReadInt32(42700))
      {
        var TogBtn = c.Template.FindName(StringTable.ReadInternedString(33186), c) as ToggleButton;
        // Get the border of the drop-down
        Border brd = TogBtn.Template.FindName(StringTable.ReadInternedString(33211), TogBtn) as System.Windows.Controls.Border;
        brd.BorderBrush = new SolidColorBrush(Colors.LightGray);
        brd.Background = new SolidColorBrush(Colors.White);
      }
    }
  }
}
