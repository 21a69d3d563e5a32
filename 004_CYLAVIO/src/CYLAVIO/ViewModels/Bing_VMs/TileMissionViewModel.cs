/*
 * Downloads map tiles for a region, stitches them into one JPEG mosaic, georeferences it, warps it
 * to the drawing extents, stamps attribution images on it and inserts it into the drawing. The
 * constructor fills the server and zoom lists and builds the commands. Changing SelectedZoom calls
 * UpdateTileCount, which recomputes the mission's tile grid and toggles the isError flag that
 * gates DownloadCommand. ExecuteDownloadAsync asks for an output path, creates a fresh
 * CancellationTokenSource and awaits DownloadTiles. DownloadTiles reports progress in fixed bands:
 * 0–40 for downloading, 45–70 for the mosaic, 70–90 for warping and 90–100 for insertion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows; // For MessageBox
using System.Windows.Input; // For ICommand
using System.ComponentModel;
using System.Collections.ObjectModel;

using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using Singletons;
using Teigha.DatabaseServices;
using Microsoft.Win32;


namespace CYLAVIO.ViewModels.Bing_VMs
{

    public class TileMissionViewModel : INotifyPropertyChanged
    {
        // Pixel size of a single map tile.
        private const int TileSize = 256;

        private readonly TileMission _mission;
        private Extents3d _extents;
        /// <summary>
        /// Replaced on every download; CancelCommand cancels whichever source was created last.
        /// </summary>
        private CancellationTokenSource _cts;
        private bool _isWorking;
        private ProgressInfo _progress;

        private readonly ObservableCollection<MapServer> _mapServers;
        private MapServer _selectedServer;
        private string _errMsg;
        private bool _isValid;
        private bool _isError;

        private readonly ObservableCollection<int> _zoomLevels;
        private int _selectedZoom;

        // Max tiles allowed (arbitrary cap).
        public int Max_Tiles;


        public TileMissionViewModel(TileMission mission, Extents3d extents, ObservableCollection<MapServer> servers)
        {
            _mission = mission;
            _extents = extents;
            _mapServers = servers;

            // An empty server collection leaves SelectedServer null.
            SelectedServer = MapServers.Count > 0 ? MapServers[0] : null;

            var zooms = new ObservableCollection<int>();
            zooms.Add((int)EntryPoint.TileZoomLevel);
            zooms.Add((int)EntryPoint.TileZoomLevel2);
            zooms.Add((int)EntryPoint.TileZoomLevel3);
            zooms.Add((int)EntryPoint.TileZoomLevel4);
            zooms.Add((int)EntryPoint.TileZoomLevel5);
            _zoomLevels = zooms;
            // Assigns the field rather than the property, so the mission's zoom level and tile
            // count are not recomputed during construction.
            _selectedZoom = EntryPoint.TileZoomLevel;

            _progress = new ProgressInfo
            {
                Completion = 0,
                Message = "Ready."
            };

            // The commands exist before UpdateTileCount or IsWorking can raise CanExecuteChanged
            // on them; those calls use null-conditional access in any case.
            DownloadCommand = new AsyncCommand(ExecuteDownloadAsync, CanExecuteDownload);
            CancelCommand = new DelegateCommand(ExecuteCancelAsync, CanExecuteCancelAsync);

            Max_Tiles = EntryPoint.TileLimit;

            // Reads Max_Tiles, so it must stay after the assignment above it.
            string[] errMsg = { "All system looks GO!", Environment.NewLine, "Tiles per download are limited to", " ", Max_Tiles.ToString(), Environment.NewLine, "Select a smaller region if needed." };
            ErrMsg = string.Concat(errMsg);
        }


        /// <summary> Get tile mission. </summary>
        public TileMission Mission => _mission;

        /// <summary> Get or set bounding region. </summary>

        public Extents3d Extents
        {
            get => _extents;
            set
            {
                // Stored extents are the warp target later passed to the external process in
                // DownloadTiles.
                _extents = value;
                OnPropertyChanged(nameof(Extents));
            }
        }
        
        // get available map servers.
        public ObservableCollection<MapServer> MapServers => _mapServers;
        
        // get number of rows.
        public int Rows => _mission.Rows;

        /// <summary> Get number of columns. </summary>
        public int Cols => _mission.Cols;

        /// <summary> Get total number of required tiles. </summary>
        public int TotalTiles => _mission.TotalTiles;

        /// <summary> Get or set selected map server. </summary>
        public MapServer SelectedServer
        {
            get => _selectedServer;
            set
            {
                _selectedServer = value;
                OnPropertyChanged(nameof(SelectedServer));
            }
        }
        
        // get or set the error message.
        public string ErrMsg
        {
            get => _errMsg;
            set
            {
                _errMsg = value;
                OnPropertyChanged(nameof(ErrMsg));
            }
        }
        
        // if valid map, display green text.
        public bool isValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                OnPropertyChanged(nameof(isValid));
            }
        }
        
        // if error, display red text.
        public bool isError
        {
            get => _isError;
            set
            {
                _isError = value;
                OnPropertyChanged(nameof(isError));
            }
        }

        /// <summary> Get available zoom levels. </summary>
        public ObservableCollection<int> ZoomLevels => _zoomLevels;

        /// <summary> Get or set selected zoom level. </summary>
        public int SelectedZoom
        {
            get => _selectedZoom;
            set
            {
                _selectedZoom = value;
                // Writes through to the mission and recomputes the grid for the mission's current
                // corners, so the counts shown follow the new zoom at once.
                _mission.ZoomLevel = value;
                UpdateTileCount(_mission.TopLeft, _mission.BottomRight);
                OnPropertyChanged(nameof(SelectedZoom));
            }
        }

        /// <summary> Recalculate tiles for new bounding region. </summary>
        public void UpdateTileCount(LatLon topLeft, LatLon bottomRight)
        {

            // Rows, Cols and TotalTiles read straight from the mission, so they are announced
            // after ComputeTileCount. With Max_Tiles 1000, a total of 1000 stays valid and 1001
            // sets isError.
            _mission.TopLeft = topLeft;
            _mission.BottomRight = bottomRight;
            _mission.ComputeTileCount();
            OnPropertyChanged(nameof(Rows));
            OnPropertyChanged(nameof(Cols));
            OnPropertyChanged(nameof(TotalTiles));


            // Exceeding Max_Tiles switches the red and green flags; CanExecuteDownload checks
            // isError, so the download command is disabled until a smaller region is chosen.
            if (TotalTiles > Max_Tiles)
            {
                this.isValid = false;
                this.isError = true;
            }
            else
            {
                this.isValid = true;
                this.isError = false;
            }
            (DownloadCommand as AsyncCommand)?.RaiseCanExecuteChanged();
        }

        /// <summary> Get tile info for drawing. </summary>
        public System.Collections.ObjectModel.ObservableCollection<TileInfo> Tiles => _mission.TileInfo;

        /// <summary> Get whether a download is running. </summary>
        public bool IsWorking
        {
            get => _isWorking;

            private set
            {
                // Only a real change notifies, and it re-evaluates both commands: a running job
                // disables Download and enables Cancel.
                if (_isWorking != value)
                {
                    _isWorking = value;
                    OnPropertyChanged(nameof(IsWorking));

                    (DownloadCommand as AsyncCommand)?.RaiseCanExecuteChanged();
                    (CancelCommand as DelegateCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary> Get progress info for UI. </summary>
        public ProgressInfo Progress
        {
            get => _progress;
            private set
            {
                _progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        /// <summary> Download command. </summary>
        public AsyncCommand DownloadCommand { get; }

        /// <summary> Cancel command. </summary>
        public DelegateCommand CancelCommand { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Download needs no job running and a tile count within Max_Tiles.
        /// </summary>
        private bool CanExecuteDownload() => !IsWorking && !isError;
        /// <summary>
        /// Does nothing when no download has ever started.
        /// </summary>
        private void ExecuteCancelAsync() => _cts?.Cancel();
        private bool CanExecuteCancelAsync() => IsWorking;

        private async Task ExecuteDownloadAsync()
        {
            // First have the user pick the output location. If canceled, abort.
            var dlg = new SaveFileDialog();
            dlg.Title = "Choose download location";
            dlg.Filter = "GeoTIFF files (*.tif)|*.tif";
            dlg.FileName = "Mosaic.tif";

            // ShowDialog returns null or false when the dialog is dismissed, and both end the
            // command here.
            bool? result = dlg.ShowDialog();
            if (result != true)
            {
                return;
            }

            string outPath = dlg.FileName;

            if (string.IsNullOrWhiteSpace(outPath))
            {
                string[] dlgWarnMsg = { "Invalid file path:", Environment.NewLine, outPath, Environment.NewLine, "Download aborted." };
                MessageBox.Show(string.Concat(dlgWarnMsg));
                return;
            }

            // Set before the token source exists; CanExecuteCancelAsync may already enable Cancel,
            // and _cts is then still null or the previous run's source.
            IsWorking = true;
            _cts = new CancellationTokenSource();

            try
            {
                await DownloadTiles(outPath, _cts.Token);
            }
            catch (OperationCanceledException oce)
            {
                MessageBoxResult res = MessageBox.Show("Download Stopped!");
            }
            finally
            {
                IsWorking = false;
            }

        }

        /// <summary> Download all tiles, build the mosaic and insert it into the drawing.</summary>
        /// <param name="outPath">Output file path.</param>
        /// <param name="token">Cancellation Token.</param>
        private async Task DownloadTiles(string outPath, CancellationToken token)
        {
            // Mutates the existing ProgressInfo instead of using the Progress setter, so this
            // class raises no Progress change notification for these updates.
            Progress.Message = "Downloading tiles...";
            Progress.Completion = 0;

            // Maps the reported value into the 0–40 band; if it is a 0–1 fraction, 0.5 gives 20.
            // The server passed here comes from Config, not from SelectedServer.
            await _mission.DownloadTilesAsync(new System.Progress<double>(p => Progress.Completion = (int)(p * 40.0)), Config.DefMapServer, token);

            Progress.Completion = 40;
            // Checked only after the download call returns.
            token.ThrowIfCancellationRequested();

            // Fixed temp name, overwritten on every run.
            string mosaicPath = Path.Combine(Path.GetTempPath(), "tile_mosaic.jpg");

            Progress.Message = "Building image mosaic...";
            Progress.Completion = 45;

            int cols = _mission.Cols;
            int rows = _mission.Rows;

            // Build the FULL mosaic at once
            int mosaicWidth = cols * TileSize;
            // Sized for the whole grid; for example, 4 columns by 3 rows gives 1024 by 768 pixels,
            // held in memory at once.
            int mosaicHeight = rows * TileSize;

            // Drawing runs off the UI thread; a token already cancelled keeps the delegate from
            // starting.
            await Task.Run(() =>
            {
                using (Bitmap mosaic = new Bitmap(mosaicWidth, mosaicHeight))
                {
                    using (Graphics g = Graphics.FromImage(mosaic))
                    {
                        g.Clear(Color.White);
                        var total = rows * cols;

                        // Draw each tile into the mosaic
                        for (int row = 0; row < rows; row++)
                        {
                            // Cancellation is checked once per row, so a request takes effect only
                            // between rows.
                            token.ThrowIfCancellationRequested();

                            for (int col = 0; col < cols; col++)
                            {
                                // Row-major index, so TileInfo must hold rows × cols entries in
                                // that order; with 4 columns, row 2 and column 1 give index 9.
                                int index = (row * cols) + col;
                                TileInfo tile = _mission.TileInfo[index];

                                if (tile?.Data != null)
                                {
                                    // Tile bytes are decoded with whatever format Image.FromStream
                                    // recognizes.
                                    using (var ms = new System.IO.MemoryStream(tile.Data))
                                    using (var img = Image.FromStream(ms))
                                    {
                                        g.DrawImage(img, col * TileSize, row * TileSize, TileSize, TileSize);
                                    }
                                }
                                else
                                {
                                    // No data: draw a neutral fill so gaps aren't just weird/transparent
                                    g.FillRectangle(Brushes.Gray, col * TileSize, row * TileSize, TileSize, TileSize);
                                }

                                // Report progress AFTER each tile is drawn
                                var drawn = (row * cols) + (col + 1);
                                // Fills the 45–70 band; with 8 tiles, 4 drawn gives 45 + (int)12.5
                                // = 57. This runs on the worker thread.
                                Progress.Completion = 45 + (int)(((double)drawn / (double)total) * 25.0);
                            }
                        }

                        // Save to disk
                        try
                        {
                            mosaic.Save(mosaicPath, ImageFormat.Jpeg);
                        }
                        catch (Exception ex)
                        {
                            // The message box is shown from the worker thread before the error is
                            // rethrown.
                            MessageBox.Show("Something went wrong: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            // Rethrowing as a cancellation routes the failure to the catch in
                            // ExecuteDownloadAsync, which then also shows its stopped message.
                            throw new OperationCanceledException("The mosaic could not be saved.", ex, token);
                        }
                    }
                }
            }, token);

            Progress.Completion = 70;
            token.ThrowIfCancellationRequested();

            // Corner coordinates of the mosaic (top left, top right, bottom left)
            var corner = MapImporter.TilePixelToCoords(_mission.MinTileX, _mission.MinTileY, _mission.ZoomLevel);
            double topLeftA = corner.Item1;
            double topLeftB = corner.Item2;
            corner = MapImporter.TilePixelToCoords(_mission.MaxTileX + 1, _mission.MinTileY, _mission.ZoomLevel);
            double topRightA = corner.Item1;
            double topRightB = corner.Item2;
            corner = MapImporter.TilePixelToCoords(_mission.MinTileX, _mission.MaxTileY + 1, _mission.ZoomLevel);
            double bottomLeftA = corner.Item1;
            double bottomLeftB = corner.Item2;

            LatLon topLeftLatLon = new LatLon(topLeftA, topLeftB);
            LatLon topRightLatLon = new LatLon(topRightA, topRightB);
            LatLon bottomLeftLatLon = new LatLon(bottomLeftA, bottomLeftB);

            // Project the corners into the drawing's coordinate system
            TRF trf = new TRF(_mission.Projection.Datum);
            projXY topLeftXY = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, _mission.Projection, topLeftLatLon, _mission.Unit);
            projXY topRightXY = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, _mission.Projection, topRightLatLon, _mission.Unit);
            projXY bottomLeftXY = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, _mission.Projection, bottomLeftLatLon, _mission.Unit);

            // Write a world file describing this full mosaic
            string worldFile = Path.Combine(Path.GetDirectoryName(mosaicPath), Path.GetFileNameWithoutExtension(mosaicPath) + ".jgw");
            // Three corners fix position, scale and rotation over the mosaic's pixel size.
            JpegTileSet.WriteTransform(mosaicWidth, mosaicHeight,
                Tuple.Create(topLeftXY.X, topLeftXY.Y),
                Tuple.Create(topRightXY.X, topRightXY.Y),
                Tuple.Create(bottomLeftXY.X, bottomLeftXY.Y),
                _mission.Unit, worldFile);

            Progress.Message = "Warping mosaic to region...";

            // Warp the mosaic to the drawing region in the background
            var completion = new TaskCompletionSource<bool>();
            // The BackgroundWorker is bridged to a TaskCompletionSource so the method can await
            // it. The token is not passed in, so a cancel during warping is noticed only at the
            // check after it.
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.ProgressChanged += (sender, e) =>
                Progress.Completion = 70 + (int)(e.ProgressPercentage * 0.2);
            worker.DoWork += (sender, e) =>
            {
                // The worker and its DoWork arguments are handed over so the external step can
                // report progress or mark itself cancelled.
                bool ok = ContourImporter.RunExternalProcessWithExtents(mosaicPath, outPath, _extents, worker, e);
                e.Result = ok;
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                // An error rethrows at the await, and a cancellation surfaces as
                // TaskCanceledException, which the OperationCanceledException catch handles.
                if (e.Error != null)
                    completion.SetException(e.Error);
                else if (e.Cancelled)
                    completion.SetCanceled();
                else
                    completion.SetResult((bool)e.Result);
            };
            worker.RunWorkerAsync();

            bool warped = await completion.Task;
            // A false result ends the job quietly, with no message, at the 70–90 progress reached;
            // the finally block still clears IsWorking.
            if (!warped)
            {
                return;
            }

            Progress.Completion = 90;
            token.ThrowIfCancellationRequested();

            Progress.Message = "Inserting image into drawing...";
            // The warped output's world file is expected beside outPath with a .jgw extension;
            // this method does not write it.
            string outWorldFile = Path.ChangeExtension(outPath, ".jgw");
            Progress.Completion = 92;

            // Copy the attribution images of the map server to temp files
            string logoResource = SelectedServer.LogoResource;
            string watermarkResource = SelectedServer.WatermarkResource;
            // Fixed temp names, overwritten on every run.
            string logoPath = Path.Combine(Path.GetTempPath(), "map_logo.png");
            string watermarkPath = Path.Combine(Path.GetTempPath(), "map_watermark.png");

            using (Stream src = Application.GetResourceStream(new Uri(logoResource)).Stream)
            using (FileStream dst = new FileStream(logoPath, FileMode.Create, FileAccess.Write))
            {
                src.CopyTo(dst);
            }

            using (Stream src = Application.GetResourceStream(new Uri(watermarkResource)).Stream)
            using (FileStream dst = new FileStream(watermarkPath, FileMode.Create, FileAccess.Write))
            {
                src.CopyTo(dst);
            }

            // A valid license stamps only the logo; otherwise the watermark is applied too. The
            // numeric arguments pass through unchanged.
            if (Licensing.IsValid(EntryPoint.LicenseKey))
            {
                ImageStamp.Apply(outPath, logoPath, 10);
            }
            else
            {
                ImageStamp.Apply(outPath, logoPath, watermarkPath, 10, 10, 0.5f);
            }

            // Inserts the stamped output using its world file for placement.
            ShapeImporter.PlaceGeoReferencedRaster(outPath, outWorldFile, ObjectId.Null, null);

            Progress.Completion = 100;
            Progress.Message = "Completed";
        }



    }

}
