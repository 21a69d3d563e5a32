using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.ProgressBar;
using Singletons;
using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.Bing_VMs;
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using acApp = LanlaZa.ApplicationServices.Application;
using TeighaDBServ = Teigha.DatabaseServices;

namespace CYLAVIO.Views.OnlineMap_Views
{
    /// <summary>
    /// Interaction logic for TileMission_view.xaml
    /// </summary>
    public partial class TileMission_view : Window
    {
        private TileMissionViewModel VM;
        private ProgressWindow progressWindow;
        private Document acDoc;
        private static int _lastServerIndex = ResourceConstants.ReadInt32(31704);
        private static int _lastZoomLevel = ResourceConstants.ReadInt32(31708);

        public TileMission_view()
        {
            InitializeComponent();
        }
        private Extents3d mExt { get; set; }

        private void ApplyLocalizedText()
        {
            mapTypeRadioOne.Content = LanguageManager.GetString(StringTable.ReadInternedString(49060));
            mapTypeRadioTwo.Content = LanguageManager.GetString(StringTable.ReadInternedString(49083));
            mapTypeRadioThree.Content = LanguageManager.GetString(StringTable.ReadInternedString(49106));
            mapTypeRadioFour.Content = LanguageManager.GetString(StringTable.ReadInternedString(49129));
            mapTypeRadioFive.Content = LanguageManager.GetString(StringTable.ReadInternedString(49152));
            serverText.Text = LanguageManager.GetString(StringTable.ReadInternedString(49175));
            zoomText.Text = LanguageManager.GetString(StringTable.ReadInternedString(49190));
            statusText.Text = LanguageManager.GetString(StringTable.ReadInternedString(49205));
            serverLabel.Content = LanguageManager.GetString(StringTable.ReadInternedString(49220));
            serverGroup.Header = LanguageManager.GetString(StringTable.ReadInternedString(49237));
            zoomGroup.Header = LanguageManager.GetString(StringTable.ReadInternedString(49254));
            Title = LanguageManager.GetString(StringTable.ReadInternedString(49271));
            closeInfoButton.Content = LanguageManager.GetString(StringTable.ReadInternedString(33653));
        }

        private void CloseProgressWindow()
        {
            if (progressWindow != null)
            {
                progressWindow.Close();
                progressWindow = null;
            }
        }

        /// <summary>
        /// Closes this dialog before showing the progress window, so the user cannot start another
        /// pick while a download runs.
        /// </summary>
        private void ShowProgressWindow()
        {
            Close();
            progressWindow = new ProgressWindow { DataContext = VM.downloadStatusViewModel };
            progressWindow.Title = StringTable.ReadInternedString(49290);
            // Subscribes on every call and never unsubscribes, so showing the window again adds
            // another handler.
            VM.downloadStatusViewModel.PropertyChanged += OnDownloadStatusChanged;
            progressWindow.btnCancel.Click += (sender, e) => VM.CancelCommand.Execute(null);
            progressWindow.Show();
        }

        private async Task InitializeMapAsync()
        {
            var (proj, units) = acDoc.GetProjection();
            Extents3d ext = mExt;
            Point3d minPt = ext.MinPoint;
            Point3d maxPt = ext.MaxPoint;

            projXY lowerRightXY = new projXY(maxPt.X, minPt.Y);
            projXY upperLeftXY = new projXY(minPt.X, maxPt.Y);

            LatLon ul = XY_LL.ValtoLatLonclark1866(upperLeftXY, proj, units);
            LatLon lr = XY_LL.ValtoLatLonclark1866(lowerRightXY, proj, units);
            VM.BoundaryBox.ZoomLevel = VM.SelectedZoomLevel;
            VM.BoundaryBox.Url = VM.SelectedMapServer.Url;
            VM.BoundaryBox.LLs = ul;
            VM.BoundaryBox.LLe = lr;
            VM.BoundaryBox.CalculateTiles();
            VM.SetBoundary(ul, lr);

            await RefreshMapAsync();
            DrawTileRect(VM.BoundaryBox.PreviewTileX, VM.BoundaryBox.PreviewTileY, VM.BoundaryBox.PreviewZoomLevel);
        }

        private async Task RefreshMapAsync()
        {
            double canvasWidth;
            double canvasHeight;
            BitmapImage bitmap;
            var (proj, units) = acDoc.GetProjection();
            Extents3d ext = mExt;

            projXY lowerRightXY = new projXY(ext.MaxPoint.X, ext.MinPoint.Y);
            projXY upperLeftXY = new projXY(ext.MinPoint.X, ext.MaxPoint.Y);

            LatLon ul = XY_LL.ValtoLatLonclark1866(upperLeftXY, proj, units);
            LatLon lr = XY_LL.ValtoLatLonclark1866(lowerRightXY, proj, units);

            // The center is a plain average of the corners, so a region that crosses the 180°
            // meridian gets a center on the wrong side of the globe.
            double centerLat = (ul.lat + lr.lat) / 2;
            double centerLon = (ul.lon + lr.lon) / 2;
            double lonSpan = Math.Abs(lr.lon - ul.lon);
            double latSpan = Math.Abs(ul.lat - lr.lat);
            // The finest level whose single tile can still span the selection: a tile at level z
            // covers 360/2^z degrees of longitude. Example: a 0.01° span gives log2(36000) ≈ 15.1,
            // so zoomX is 15. A zero span, from two identical corner picks, makes this infinite,
            // and the int cast below is then undefined.
            double zoomX = Math.Log(360 / lonSpan, 2);
            double zoomY = Math.Log(ResourceConstants.ReadDouble(231752) / latSpan, 2);
            // The starting level is the smaller of the longitude and latitude estimates. Because
            // tile boundaries may still cut the region, the loop below steps down from it.
            int maxZoom = (int)Math.Floor(Math.Min(zoomX, zoomY));

            // Falls back to a fixed size when the canvas has not been laid out yet, where
            // ActualWidth and ActualHeight are still 0. Otherwise every canvas point would
            // collapse to 0.
            canvasWidth = mapCanvas.ActualWidth > ResourceConstants.ReadDouble(231768) ? mapCanvas.ActualWidth : ResourceConstants.ReadDouble(231776);
            canvasHeight = mapCanvas.ActualHeight > ResourceConstants.ReadDouble(231784) ? mapCanvas.ActualHeight : ResourceConstants.ReadDouble(231792);

            int bestZoom = Math.Max(ResourceConstants.ReadInt32(231800), maxZoom);
            // Walks from the finest candidate level toward coarser ones. It stops at the first
            // level where the tile containing the center holds both corners inside the canvas. If
            // none fits, bestZoom keeps the floor value set above.
            for (int zoom = maxZoom; zoom >= ResourceConstants.ReadInt32(231840); zoom--)
            {
                var (tileCol, tileRow) = LatLonToTile(centerLat, centerLon, zoom);
                double west = TileXToLon(tileCol, zoom);
                double east = TileXToLon(tileCol + 1, zoom);
                double north = TileYToLat(tileRow, zoom);
                double south = TileYToLat(tileRow + 1, zoom);

                // Maps a geographic point linearly into the current tile's pixel box. The y axis
                // is inverted because canvas y grows downward while latitude grows north. This is
                // linear in latitude, so it is only approximate within a Mercator tile.
                Point ToCanvasPoint(LatLon pin)
                {
                    double x = (pin.lon - west) / (east - west) * canvasWidth;
                    double y = (north - pin.lat) / (north - south) * canvasHeight;
                    return new Point(x, y);
                }

                Point upperLeft = ToCanvasPoint(ul);
                Point lowerRight = ToCanvasPoint(lr);
                if (upperLeft.X >= 0 && upperLeft.Y >= 0 && lowerRight.X <= canvasWidth && lowerRight.Y <= canvasHeight)
                {
                    bestZoom = zoom;
                    break;
                }
            }

            VM.BoundaryBox.PreviewZoomLevel = bestZoom;
            var (tileX, tileY) = LatLonToTile(centerLat, centerLon, bestZoom);
            VM.BoundaryBox.PreviewTileX = tileX;
            VM.BoundaryBox.PreviewTileY = tileY;

            MapServer server = VM.SelectedMapServer;
            if (server == null)
                return;

            // The server URL is a format string whose placeholders take zoom, x and y in that
            // order, so every MapServer.Url must follow that order.
            string requestUri = string.Format(server.Url, bestZoom, tileX, tileY);
            // ConfigureAwait(false) means the bitmap decode below may run off the UI thread. This
            // is why the bitmap is frozen and the UI update is marshalled through Dispatcher.
            byte[] data = await DownloadTileAsync(requestUri).ConfigureAwait(false);
            if (data == null)
                return;

            bitmap = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(data))
            {
                bitmap.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the MemoryStream can be
                // disposed at the end of the using block. Freeze then lets the bitmap be handed to
                // the UI thread.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
            }

            await Dispatcher.InvokeAsync(() =>
            {
                tileImage.Source = bitmap;
                DrawTileRect(VM.BoundaryBox.PreviewTileX, VM.BoundaryBox.PreviewTileY, VM.BoundaryBox.PreviewZoomLevel);
            });
        }

        /// <summary>
        /// Converts a point to Web Mercator tile indices at the given level: 2^level tiles per
        /// side, columns counted east from 180°W and rows counted south from the northern edge.
        /// Example: lat 0, lon 0 at level 1 gives tileCount 2, column (180/360)*2 = 1 and row
        /// (1-0)/2*2 = 1. The casts truncate toward zero, and the result is not clamped, so lon =
        /// 180 or a latitude beyond the Mercator limit gives an index outside 0..tileCount-1.
        /// </summary>
        private (int tileCol, int tileRow) LatLonToTile(double lat, double lon, int levelOfDetail)
        {
            int tileCount = (int)Math.Pow(2, levelOfDetail);
            int tileCol = (int)((lon + 180) / 360 * tileCount);
            // Mercator row formula: ln(tan φ + sec φ) is the projected y. Dividing by π maps it to
            // -1..1 within the Mercator latitude range, and (1 - y)/2 flips it so row 0 is the
            // north edge.
            int tileRow = (int)((1 - Math.Log(Math.Tan(lat * Math.PI / 180) + 1 / Math.Cos(lat * Math.PI / 180)) / Math.PI) / 2 * tileCount);
            return (tileCol, tileRow);
        }

        /// <summary>
        /// Inverse of the column formula, returning the west edge longitude of a column. Passing
        /// tileCol + 1 gives the east edge. Example: column 1 at level 1 gives 1/2*360 - 180 = 0.
        /// </summary>
        private double TileXToLon(int tileCol, int levelOfDetail)
        {
            return tileCol / Math.Pow(2, levelOfDetail) * 360 - 180;
        }

        /// <summary>
        /// Inverse of the row formula, returning the north edge latitude of a row. Passing tileRow
        /// + 1 gives the south edge. Row 0 gives atan(sinh π), about 85.05°, and row 2^level gives
        /// the matching southern limit.
        /// </summary>
        private double TileYToLat(int tileRow, int levelOfDetail)
        {
            double n = Math.PI - 2 * Math.PI * tileRow / Math.Pow(2, levelOfDetail);
            return 180 / Math.PI * Math.Atan(Math.Sinh(n));
        }

        /// <summary>
        /// Returns null on a non-success status, a timeout or any other failure, and logs to the
        /// console. Callers treat null as "no preview" and leave the current image in place.
        /// </summary>
        private async Task<byte[]> DownloadTileAsync(string requestUri)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    client.DefaultRequestHeaders.UserAgent.ParseAdd(StringTable.ReadInternedString(194878));
                    client.DefaultRequestHeaders.Referrer = new Uri(StringTable.ReadInternedString(195110));
                    client.Timeout = TimeSpan.FromSeconds(ResourceConstants.ReadDouble(231516));
                    // A fixed pause before each request, presumably to space out calls to the tile
                    // server.
                    await Task.Delay(ResourceConstants.ReadInt32(231524));

                    // The token gives its own deadline on top of client.Timeout. Either one
                    // expiring surfaces as a TaskCanceledException, which the catch below handles.
                    using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(ResourceConstants.ReadDouble(231536))))
                    {
                        HttpResponseMessage response = await client.GetAsync(requestUri, cts.Token);
                        if (!response.IsSuccessStatusCode)
                        {
                            Console.WriteLine(string.Format(StringTable.ReadInternedString(195143), response.StatusCode, requestUri));
                            return null;
                        }

                        byte[] b = await response.Content.ReadAsByteArrayAsync();
                        return b;
                    }
                }
                catch (TaskCanceledException)
                {
                    Console.WriteLine(StringTable.ReadInternedString(195200) + requestUri);
                    return null;
                }
                catch (HttpRequestException httpRequestException)
                {
                    Console.WriteLine(StringTable.ReadInternedString(195259) + httpRequestException.Message + StringTable.ReadInternedString(100471) + requestUri);
                    return null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(StringTable.ReadInternedString(195312) + ex.Message + StringTable.ReadInternedString(100471) + requestUri);
                    return null;
                }
            }
        }

        /// <summary>
        /// Draws the selection outline over the preview tile. It clears the canvas first, so only
        /// one rectangle is ever shown. It scales by fixed constants rather than the canvas size,
        /// so the outline matches the 256×256 image area from the layout.
        /// </summary>
        private void DrawTileRect(int tileX, int tileY, int zoomLevel)
        {
            TileMission mission = VM.BoundaryBox;
            double west = TileXToLon(tileX, zoomLevel);
            double east = TileXToLon(tileX + 1, zoomLevel);
            double north = TileYToLat(tileY, zoomLevel);
            double south = TileYToLat(tileY + 1, zoomLevel);

            Point ToCanvasPoint(LatLon pin)
            {
                double x = (pin.lon - west) / (east - west) * ResourceConstants.ReadDouble(31644);
                double y = (north - pin.lat) / (north - south) * ResourceConstants.ReadDouble(31652);
                return new Point(x, y);
            }

            Point upperLeft = ToCanvasPoint(mission.LLs);
            Point lowerRight = ToCanvasPoint(mission.LLe);
            // Min and Abs keep the width and height non-negative even if the corners arrive
            // swapped, since a negative Rectangle size throws.
            double left = Math.Min(upperLeft.X, lowerRight.X);
            double top = Math.Min(upperLeft.Y, lowerRight.Y);
            double width = Math.Abs(lowerRight.X - upperLeft.X);
            double height = Math.Abs(lowerRight.Y - upperLeft.Y);

            mapCanvas.Children.Clear();
            Rectangle targetrect = new Rectangle
            {
                Stroke = Brushes.Red,
                StrokeThickness = ResourceConstants.ReadDouble(31588),
                Fill = Brushes.Transparent,
                Width = width,
                Height = height
            };
            Canvas.SetLeft(targetrect, left);
            Canvas.SetTop(targetrect, top);
            mapCanvas.Children.Add(targetrect);
        }

        /// <summary>
        /// Async void because it is an event handler. An exception thrown after the first await is
        /// not caught here.
        /// </summary>
        private async void GetWindow_click(object sender, RoutedEventArgs e)
        {
            Document doc = acApp.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            using (EditorUserInteraction interaction = ed.StartUserInteraction(this))
            {
                PromptPointOptions ptOp = new PromptPointOptions(StringTable.ReadInternedString(23821) + LanguageManager.GetString(StringTable.ReadInternedString(179319)));
                PromptPointResult ptRs = ed.GetPoint(ptOp);
                // Only Cancel ends the pick. Any other non-OK status falls through and uses the
                // result's Value.
                if (ptRs.Status == PromptStatus.Cancel)
                {
                    interaction.End();
                    return;
                }
                Point3d firstPoint = ptRs.Value;

                PromptCornerOptions prcornOp = new PromptCornerOptions(StringTable.ReadInternedString(23821) + LanguageManager.GetString(StringTable.ReadInternedString(179332)), firstPoint);
                PromptPointResult ptRs_Second = ed.GetCorner(prcornOp);
                if (ptRs_Second.Status == PromptStatus.Cancel)
                {
                    interaction.End();
                    return;
                }
                Point3d secondPoint = ptRs_Second.Value;

                Extents3d ext = new Extents3d();
                ext.AddPoint(firstPoint);
                ext.AddPoint(secondPoint);
                // Draws the picked region in the drawing before the extents are stored. The
                // polygon button removes that outline first.
                ed.AddDMSPoly(ext);
                mExt = ext;
                VM.Extents = mExt;
                interaction.End();
            }

            // SaveMissionAsync already calls InitializeMapAsync, so the map refreshes twice after
            // each pick.
            await SaveMissionAsync(mExt);
            await InitializeMapAsync();
        }

        private async void GetPolygon_Click(object sender, RoutedEventArgs e)
        {
            Document doc = acApp.DocumentManager.MdiActiveDocument;
            Editor edN = doc.Editor;
            using (EditorUserInteraction interaction = edN.StartUserInteraction(this))
            {
                // The document must be locked to erase the old outline entity. The lock is
                // released before the interactive entity prompt.
                using (DocumentLock acLckDoc = doc.LockDocument())
                {
                    func.RemoveDMS_Poly(StringTable.ReadInternedString(24217));
                }

                PromptEntityOptions Edt46 = new PromptEntityOptions(StringTable.ReadInternedString(23821) + LanguageManager.GetString(StringTable.ReadInternedString(62256)));
                Edt46.SetRejectMessage(StringTable.ReadInternedString(23821) + LanguageManager.GetString(StringTable.ReadInternedString(36538)));
                Edt46.AddAllowedClass(typeof(TeighaDBServ.Polyline), ResourceConstants.ReadInt32(231596) != 0);

                PromptEntityResult Edr49 = edN.GetEntity(Edt46);
                if (Edr49.Status == PromptStatus.Cancel || Edr49.Status == PromptStatus.Error)
                {
                    interaction.End();
                    return;
                }

                ObjectId oId_Poly45 = Edr49.ObjectId;
                // GeometricExtents gives the axis-aligned bounding box, so a non-rectangular
                // outline is previewed as its bounding rectangle.
                Extents3d poly45Ext = oId_Poly45.GetPolyline().GeometricExtents;

                edN.AddDMSPoly(poly45Ext);
                mExt = poly45Ext;
                VM.Extents = mExt;
                interaction.End();
            }

            await SaveMissionAsync(mExt);
            await InitializeMapAsync();
        }

        private async Task SaveMissionAsync(Extents3d extents)
        {
            var (proj, units) = acDoc.GetProjection();
            Point3d minPt = extents.MinPoint;
            Point3d maxPt = extents.MaxPoint;

            projXY lowerRightXY = new projXY(maxPt.X, minPt.Y);
            projXY upperLeftXY = new projXY(minPt.X, maxPt.Y);

            LatLon ul = XY_LL.ValtoLatLonclark1866(upperLeftXY, proj, units);
            LatLon lr = XY_LL.ValtoLatLonclark1866(lowerRightXY, proj, units);

            TileMission mission = VM.BoundaryBox;
            mission.LLs = ul;
            mission.LLe = lr;
            mission.ZoomLevel = VM.SelectedZoomLevel;
            mission.Url = VM.SelectedMapServer.Url;
            mission.SetBounds(ul, lr);
            mission.CalculateTiles();
            VM.SetBoundary(ul, lr);

            await InitializeMapAsync();
        }

        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the popup. Clicking elsewhere also closes it because StaysOpen is false.
            infoPopup.IsOpen = infoPopup.IsOpen == false ? true : false;
        }
        private void CloseInfoPopup_Click(object sender, RoutedEventArgs e)
        {
            infoPopup.IsOpen = infoPopup.IsOpen == false ? true : false;
        }

        private async void OnRadioChecked(object s, RoutedEventArgs e)
        {
            await InitializeMapAsync();
        }

        private void OnDownloadStateChanged(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StringTable.ReadInternedString(49460))
            {
                if (VM.IsDownloading) ShowProgressWindow();
                else CloseProgressWindow();
            }
        }
        private void OnDownloadStatusChanged(object s, PropertyChangedEventArgs e)
        {
            // Progress events may be raised from worker threads, so updates go through the
            // progress window's Dispatcher. If progressWindow is null, this dereference throws.
            if (e.PropertyName == "PleaseWait") progressWindow.Dispatcher.Invoke(new Action(UpdatePleaseWait));
            else if (e.PropertyName == "DownloadPercentage") progressWindow.Dispatcher.Invoke(new Action(UpdateDownloadPercentage));
        }

        private void UpdatePleaseWait() => progressWindow.SetPleaseWait(VM.downloadStatusViewModel.PleaseWait);

        private void UpdateDownloadPercentage() => progressWindow.SetDownloadProjectCopyPercentage(VM.downloadStatusViewModel.DownloadPercentage);
    }
}
