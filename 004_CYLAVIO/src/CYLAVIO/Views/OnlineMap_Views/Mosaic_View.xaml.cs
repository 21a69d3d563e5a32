/*
 * Shows a window where the user marks, image by image, which of the given images to use, with a
 * Mosaic_VM built from that list as its DataContext. The constructor first sets the localized
 * texts, then creates the view model and wires the window's closing and confirm behaviour to it.
 * Confirm asks for a save path and passes it to the view model. The select-all checkbox handlers
 * set Use on every image the view model exposes.
 */
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xaml.Schema;

namespace CYLAVIO.Views.OnlineMap_Views
{
    using CYLAVIO.ViewModels.Bing_VMs;

    /// <summary>
    /// Interaction logic for Mosaic_View.xaml
    /// </summary>
    public partial class Mosaic_View: Window
    {

        private Mosaic_VM viewmodel;


        public Mosaic_View(List<string> images)
        {
            this.InitializeComponent();
            ApplyLocalization();
            viewmodel = new Mosaic_VM(images);
            this.DataContext = viewmodel;

            // The close callback is installed only when RequestFinish is still null, so a callback
            // the view model already set is kept.
            if (viewmodel.RequestFinish == null)
                viewmodel.RequestFinish = () => this.Close();
            ConfirmButton.Click += (s, e) =>
            {
                string outputPath = Singletons.FileSavePathAsker.ShowSaveDialog("tif", "", this.Title);
                // An empty string from the save dialog counts as a cancel, so Confirm is skipped.
                if (outputPath != "") viewmodel.Confirm(outputPath);
            };

        }

        private void ApplyLocalization()
        {
            this.Title = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(48196));
            ImageInfoLabel.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(48215));
            ImageDetailLabel.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(48232));
            ConfirmButton.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(33642));
            CancelButton.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(33653));
        }


        private void chkSelectAll_Checked(object sender, RoutedEventArgs e) 
        {

            // The handler reads the view model from DataContext rather than the field; if
            // DataContext is not a Mosaic_VM, nothing changes.
            Mosaic_VM viewmodel = this.DataContext as Mosaic_VM;
            if (viewmodel != null) 
            {
                foreach (var item in viewmodel.Images)
                {
                    item.Use = true;
                }
            }

        }

        private void chkSelectAll_Unchecked(object sender, RoutedEventArgs e) 
        {

            Mosaic_VM viewmodel = this.DataContext as Mosaic_VM;
            if (viewmodel != null) 
            {
                foreach (var item in viewmodel.Images)
                {
                    item.Use = false;
                }
            }

        }


    }
}
