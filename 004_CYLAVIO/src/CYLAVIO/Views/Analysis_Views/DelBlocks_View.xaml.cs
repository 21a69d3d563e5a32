/*
 * Dialog for deleting blocks: wraps a DelBlocksModel built from the block list and the
 * deleteBlocks flag. It sets its captions from the string table and gives the model its Close
 * method when none is set. OK calls DeleteSelected.
 */
using CYLAVIO.Models.Carto;
using System;
using System.Collections.Generic;
using System.Windows;
using Singletons;

namespace CYLAVIO.Views.Analysis_Views
{
  public partial class DelBlocks_View : Window
  {
    DelBlocksModel vm;
    public DelBlocks_View(List<BlockInfo> imageData, string title, bool deleteBlocks = true)
    {
      InitializeComponent();
      vm = new DelBlocksModel(imageData, deleteBlocks);   
      DataContext = vm;
      Title = SlotHolder076.FormatValue(StringTable.ReadInternedString(71297));
      deleteCheckBox.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(71316));
      okButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33642));
      closeButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33653));
      titleLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(71331));

      // A CloseAction already on the model is left unchanged.
      if (vm.CloseAction is null)
        vm.CloseAction = new Action(Close);
    }

    private void Window_Activated(object sender, EventArgs e)
    {
      if ((int)WindowState == ResourceConstants.ReadInt32(42720))
      {
        WindowState = (WindowState)ResourceConstants.ReadInt32(42724);
      }
      
      Focus();
    }

    private void click_ok(object sender, RoutedEventArgs e) { vm.DeleteSelected(); }

    private void click_close(object sender, RoutedEventArgs e)
    {
      // Each block in vm.Blocks is disposed here before the window closes. This runs only on this
      // button, not when the model closes through CloseAction.
      foreach (var item in vm.Blocks)
      {
        item.Dispose();
      }
      Close();
    }
  }
}
