using CYLAVIO.Models.Geodetic;
using CYLAVIO.ViewModels.Bing_VMs;
using System.Windows;
using System.Windows.Input;
using Teigha.DatabaseServices;
using CYLAVIO.Models;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using CYLAVIO.Models.Bing;
using System.IO;
using Singletons;

namespace CYLAVIO.Views.Bing_Views
{
    /// <summary>
    /// Interaction logic for Bing_View.xaml
    /// </summary>
    public partial class Bing_View : Window
    {
        Bing_VM ViewModel;

        public static RoutedCommand OkCmd = new RoutedCommand();

        public Bing_View(
            projXY LLpxy, 
            projXY URpxy, 
            (Projection,UnitLANNODEX) prjData, 
            Extents3d ext, 
            string filePath)
        {
            InitializeComponent();
            ViewModel = new Bing_VM(LLpxy, URpxy, prjData, ext, filePath);

            //Initializing the zoomLevels
            List<int> zoomLevels = new List<int>() { 15, 17, 18, 19, 20 };

            this.Title = "INSERT TITLE OF PAGE ";

            StatusLabel.Content = "Note: Shortcuts disabled until user enters files in a valid location";

            OkButton.Content = "OK";
            CloseButton.Content = "Close";
            RadioOption1.Content = "Option 1";
            RadioOption2.Content = "Option 2";
            RadioOption3.Content = "Option 3";
            RadioOption4.Content = "Option 4";
            RadioOption5.Content = "Option 5";

            RadioOption1.Checked += (s, e) => ViewModel.ZoomLevel = zoomLevels[0];
            RadioOption2.Checked += (s, e) => ViewModel.ZoomLevel = zoomLevels[1];
            RadioOption3.Checked += (s, e) => ViewModel.ZoomLevel = zoomLevels[2];
            RadioOption4.Checked += (s, e) => ViewModel.ZoomLevel = zoomLevels[3];
            RadioOption5.Checked += (s, e) => ViewModel.ZoomLevel = zoomLevels[4];
            RadioOption3.IsChecked = true;

            this.DataContext = ViewModel;

            // Close this window when the view model has finished its work
            if (ViewModel.BackgroundWorkCompleted == null)
            {
                // The view model's existing callback is kept. Close is attached only if none was
                // set.
                ViewModel.BackgroundWorkCompleted = new Action(Close);
            }

            MessageLabel.Visibility = Visibility.Collapsed;
            LoadingBar.Visibility = Visibility.Collapsed;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // the quick and dirty way to ensure this window is not minimized
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }

            bool t = this.IsActive;
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ViewModel_BackgroundWorkCompleted(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OkCmdExecuted(object sender, ExecutedRoutedEventArgs e) =>
            DialogResult = true;

        private void OK_Click(
            object sender,
            RoutedEventArgs e)
        {
            //Display load circle
            OkButton.IsEnabled = true;
            MessageLabel.Visibility = Visibility.Visible;
            MessageLabel.Content = "Checking Downloads";
            LoadingBar.Visibility = Visibility.Visible;

            //Attempt to download once
            getImagery();
        }

        private void getImagery()
        {
            // If this list is empty, the loop does nothing and the finished message is still set.
            List<Tile> mapTiles = ViewModel.mapTiles;
            bool failed = false;

            //Download every tile of the view model
            Parallel.ForEach(mapTiles, (tile) =>
            {
                string url = "";

                // Each step blocks this loop thread until its task ends. The empty ContinueWith
                // swallows any fault, so a failed address lookup still goes on to the download
                // with an empty url.
                Task.Run(async () =>
                {
                    url = await tile.getBBOX(tile.MapUrl);
                }).ContinueWith(t => { }).Wait();

                // The download runs even if the address step failed. A failed download (an error
                // or an empty path) writes no world file and is reported below.
                string saved = "";
                Task.Run(async () =>
                {
                    saved = await tile.fetchImage(tile.url, tile.MapUrl, tile.filePath);
                }).ContinueWith(t => { }).Wait();
                if (saved == "") { failed = true; return; }

                double resolution = ViewModel.MapSourceMeridian.GetResolution(ViewModel.ZoomLevel) / ViewModel.ProjectionData.Item2.LANNODEX;
                // The world file is named from the tile Id and placed in the folder of the last
                // saved image, beside the tile's image. LastImagePath must be set, or
                // Path.GetDirectoryName has nothing to combine with.
                string imagePath = Path.Combine(
                    Path.GetDirectoryName(BingMapCommands.LastImagePath),
                    string.Concat(tile.ID, ".pgw"));

                tile.writeWorldFile(resolution, imagePath);
            });

            // This runs only after every tile has been processed, because Parallel.ForEach returns
            // only when the whole loop is done. The call runs on the UI thread, so the window is
            // unresponsive until then.
            ViewModel.StatusMessage = failed ? "Some downloads failed" : "Downloads finished";
            ViewModel.PlaceImages();
        }
    }
}
