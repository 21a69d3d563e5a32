/*
 * Builds and fills point groups from existing groups and from raster elevation files, using the
 * shared EntryPoint.pgmVM for the current CRS and the selected point group. Merging gathers the
 * latest points of each source group, registers a new group whose styles are looked up by the
 * current CRS, and creates it in the drawing. DEM import lets the user pick a file and runs an
 * external "reticulate" process on it. That process's JSON output goes into a view model and view,
 * and the later actions turn tiff points into numbered cogo points in the selected group. The GDAL
 * helpers run on a background task, report percent progress and stop when the cancellation token
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using NetTopologySuite.Geometries;
using Newtonsoft.Json;
using OSGeo.GDAL;
using Teigha.DatabaseServices;
using CYLAVIO.User_Data;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Models.Raster;
using CYLAVIO.Settings;
using CYLAVIO.Utilities;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.PG_VMs;
using CYLAVIO.Views;
using CYLAVIO.Views.PG_Views;
using CYLAVIO.Wrappers;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        //works only if )origin and CRS are the same
        public static void MergePointGroups(List<PointGroup> pgs, string name)
        {
            // Points are appended in the order of the groups in the list, and duplicates across
            // groups are kept.
            List<CogoPoint> pts = new List<CogoPoint>();
            string layername = "CYLAVIO_Point_Group_";
            foreach (var pg in pgs)
            {
                pts.AddRange(PointGroupHelper.getLatestPoint(pg));
                layername += "_" + pg.Name;
            }

            layername = layername + "_merged";
            AutoCAD.addLayer(EntryPoint.pgmVM, name);
            // Both the point style and the label style come from the current CRS, not from the
            // source groups.
            PointGroup newPG = PointGroupSettings.newPG(name, name, PointGroupSettings.PointStyles[EntryPoint.pgmVM.currentCRS]);
            PointGroupSettings.LabelStyles.Add(newPG, EntryPoint.pgmVM.currentCRS);
            PointGroupSettings.LabelFNs.Add(newPG, "");
            // The group is created under the user's name but then renamed to the composed layer
            // name before it is registered. For example, groups A and B give
            // "CYLAVIO_Point_Group__A_B_merged".
            newPG.Name = layername;
            // The "circle" sample is attached before addPG so that the registered group already
            // carries it.
            newPG.samples.Add(new PointGroup_Samples_Sample("circle"));
            PointGroupSettings.addPG(newPG);
            bool success = AutoCAD.Mthd_SPDPntGrp_Create(newPG, pts, PointGroup.PointGroupCreationType.NEW, "");

        }

        public static List<CogoPoint> ConvertTiffPointsToCogoPoints(List<TiffPoint> tiffPoints)
        {
            List<CogoPoint> scppts = new List<CogoPoint>();
            // Numbering starts at 1 and follows list order, so three tiff points become numbers 1,
            // 2 and 3; an empty input gives an empty list.
            int i = 1;
            foreach (var tpt in tiffPoints)
            {
                CogoPoint pt = new CogoPoint(tpt.X, tpt.Y, tpt.Z);
                pt.no = (i++);
                pt.layer = "";
                pt.desc = "";
                pt.style = 1;
                scppts.Add(pt);
            }
            return scppts;
        }

        public static void importFromDEM(PointGroup pg)
        {
            string FileName = "";

            OpenFileDialog OpenDEM = new OpenFileDialog();

            OpenDEM.Title = "Open a geotiff file";
            OpenDEM.CheckFileExists = true;
            OpenDEM.Multiselect = false;
            OpenDEM.Filter = "Geotiff files (*.tif)|*.tif|Image Files(*.png;*.gif;*.jpg;*.gif; *.tiff;*.tif)| *.png; *.gif; *.jpg; *.gif; *.tiff; *.tif|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 preselects the image files entry rather than the
            // Geotiff one.
            OpenDEM.FilterIndex = 2;
            OpenDEM.RestoreDirectory = true;
            OpenDEM.ReadOnlyChecked = false;

            // Cancelling the dialog ends the import with nothing done.
            if (OpenDEM.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FileName = OpenDEM.FileName;
            }
            else return;

            try
            {

                // The executable named reticulate is resolved in the directory that contains the
                // folder returned for the GitDBPath setting.
                var dataDirectory = Util.Utils.findParentFolderName(Settings.SettingsHelper.GitDBPath);
                var path = System.IO.Path.GetDirectoryName(dataDirectory);
                var runner = new ProcessStartInfo();
                runner.FileName = System.IO.Path.Combine(path, "reticulate");

                // The file name is wrapped in quotes so that a path with spaces reaches the script
                // as one argument.
                runner.Arguments = PythonFunctions.convertTIFFToCogoPointsWBproj + "\"" + FileName + "\"";
                runner.RedirectStandardError = true;
                runner.RedirectStandardOutput = true;
                runner.UseShellExecute = false;
                runner.CreateNoWindow = true;
                var scriptProcess = new System.Diagnostics.Process();
                scriptProcess.StartInfo = runner;

                bool rc = scriptProcess.Start();
                // Stderr is drained asynchronously while stdout is read to the end, because
                // reading both pipes synchronously can block once one buffer fills.
                scriptProcess.BeginErrorReadLine();
                string output = scriptProcess.StandardOutput.ReadToEnd();

                scriptProcess.Dispose();
                // Empty output deserializes to null, which ends the import without a message.
                var dictionary = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(output);
                if (dictionary == null)
                {
                    return;
                }
                var vm = new IDEM_PG_VM(dictionary, pg);
                var view = new IDEM_PG_View(vm);
                view.Show();
            }
            catch (Exception ex)// catch any other unandled ones
            {
                // Any failure in launching, parsing or building the view is shown to the user in a
                // message box instead of propagating.
                String ErrorMessage = ex.Message;
                MessageBox.Show(ErrorMessage);
            }
        }

        public static async Task<TResult> RunWithProgressAsync<TResult>(string title, Func<CancellationToken, IProgress<int>, Task<TResult>> taskFunc)
        {
            ProgressWindowService progressWindow = new ProgressWindowService();
            // Progress<T> captures the synchronization context of the thread that creates it, so
            // reports from background work reach setProgress on that thread.
            Progress<int> progress = new Progress<int>(progressWindow.setProgress);

            progressWindow.Show();

            // The window's own token is handed to the task, so cancelling from the window is what
            // the task observes.
            return await taskFunc(progressWindow.CancellationTokenSource.Token, progress);

        }


        static public async Task<string> ResampleGeoTiffAsync(string inputFilePath, double xRes, double yRes, CancellationToken token, IProgress<int> progress)
        {
            // String.Replace changes every ".tif", so "dem.tif" becomes "dem resampled.tif".
            string outputFilePath = inputFilePath.Replace(".tif", " resampled.tif");
            await Task.Run(() =>
            {
                // This warps with nearest-neighbour sampling and nodata -9999. The resolutions are
                // made absolute, so a negative pixel height from a north-up raster is accepted.
                // The empty using body disposes the datasets at once, which writes out the result.
                using (var warpOptions = new GDALWarpAppOptions(new[] { "-r", "near" /* bilinear, cubic */, "-dstnodata", "-9999", "-tr", $"{Math.Abs(xRes)}", $"{Math.Abs(yRes)}", "-wm", "80%", "-co", "SPARSE_OK=TRUE", "" }))
                using (var sourceDataset = Gdal.Open(inputFilePath, Access.GA_Update))
                using (Dataset destDataset = Gdal.Warp(outputFilePath, new[] { sourceDataset }, warpOptions, new Gdal.GDALProgressFuncDelegate((double complete, IntPtr message, IntPtr data) =>
                {
                    // GDAL passes a fraction from 0 to 1, which is scaled to a percentage;
                    // returning 0 tells GDAL to abort the warp.
                    progress.Report((int)(complete * 100));
                    return token.IsCancellationRequested ? 0 : 1;
                }), null))
                { }
            });
            return outputFilePath;
        }
        static public async Task<List<TiffPoint>> CreatePointsFromGeoTiffAsync(string filePath, bool isBoundary, ObjectId id, CancellationToken token, IProgress<int> progress)
        {
            List<TiffPoint> tpts = new List<TiffPoint>();
            await Task.Run(() =>
            {
                // These are the six affine coefficients that GetGeoTransform fills in.
                double[] gt = Enumerable.Repeat((double)0, 6).ToArray();
                //Open GDAL dataset
                var tif = Gdal.Open(filePath, OSGeo.GDAL.Access.GA_ReadOnly);
                tif.GetGeoTransform(gt);

                //build tiff points
                Band band = tif.GetRasterBand(1);

                // Total pixels width/height
                double xSize = band.XSize;
                double ySize = band.YSize;

                // Read in elevation values
                float[] values = new float[(int)xSize * (int)ySize];

                // The whole of band 1 is read row-major into one array, which is why a pixel's
                // index is w + h * width.
                band.ReadRaster(0, 0, (int)xSize, (int)ySize, values, (int)xSize, (int)ySize, 0, 0);
                double xx, yy;

                // Points are produced only when isBoundary is true; otherwise the returned list is
                // empty.
                if (isBoundary)
                {
                    for (int h = 0; h < ySize; ++h)
                    {
                        progress.Report((int)((double)h / tif.RasterYSize * 100));
                        // On cancellation, the points collected so far are still returned.
                        if (token.IsCancellationRequested)
                        {
                            tif.Dispose();
                            return;
                        }
                        for (int w = 0; w < xSize; w++)
                        {
                            // A pixel is kept only when both its column and its row are multiples
                            // of ZOOM_LEVEL. For example, with ZOOM_LEVEL 4 on a 10x10 raster,
                            // columns and rows 0, 4 and 8 give 9 points.
                            if (!(w % Settings.RasterSettings.ZOOM_LEVEL == 0 && h % Settings.RasterSettings.ZOOM_LEVEL == 0))
                                continue;
                            double x1 = w, y1 = h;
                            int index = w + h * ((int)xSize);
                            // This is the affine mapping of the pixel's top-left corner, for
                            // example X = gt0 + w*gt1 + h*gt2.
                            xx = gt[0] + x1 * gt[1] + y1 * gt[2];
                            yy = gt[3] + x1 * gt[4] + y1 * gt[5];
                            // The arguments go in (yy, xx) order, and the outputs Y and X become
                            // the first and second coordinate components.
                            gdal_transform(yy, xx, out double Y, out double X);

                            double z = values[index];

                            Coordinate c = new CoordinateZ(Y, X, z);
                            TiffPoint tpt = new TiffPoint(c, isBoundary, id);
                            tpt._raster_fileName = filePath;
                            // The file name and flat index tie each point back to its source
                            // pixel.
                            tpt._raster_index = index;
                            tpts.Add(tpt);
                        }
                    }
                }
            });
            return tpts;
        }

        public static void addTifffPointsToPointFroup(IDEM_PG_VM vm)
        {
            List<TiffPoint> tpts = vm.tpts;
            List<CogoPoint> dpts = PointGroupHelper.ConvertTiffPointsToCogoPoints(tpts);

            // Points held by the view model are created in the currently selected group, and the
            // tree view is then refreshed at the selected item's index.
            bool success = AutoCAD.Mthd_SPDPntGrp_Create(EntryPoint.pgmVM.selectedPointGroup, dpts, PointGroup.PointGroupCreationType.NEW, "");
            ViewHelper.UpdateTreeview(EntryPoint.pgmVM.activeTreeview.selected, EntryPoint.pgmVM.activeTreeview.lstTreeviewItems.IndexOf(EntryPoint.pgmVM.activeTreeview.selected));

        }

        public static async Task ImportDEM_PointGroup_ActionAsync(IDEM_PG_VM vm)
        {


        }

        public static async Task ImportDEM_TIN_ActionAsync(IDEM_PG_VM vm)
        {


        }

        public static void ImportDEM_PointGroup_Action(IDEM_PG_VM vm)
        {
            // The using block disposes the progress window when the action ends.
            using (ProgressWindowService progressWindow = new ProgressWindowService())
            {
                progressWindow.updateProgress("Loading file...");


                string title = vm.Title;
                int zoomLevel = vm.ZoomLevelMeters;

                string output = PointGroupHelper.PostProcessProjectedDEMTiff(title, zoomLevel, false, progressWindow);
                // Points are created only when the post-processing output is non-null and
                // ProgressDoneEvent returns true.
                if ((output != null) && (progressWindow.ProgressDoneEvent()))
                {
                    progressWindow.updateProgress("Post processing...");
                    var dictionary = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(output);
                    // The JSON output is parsed into tiff points tagged with the boundary id
                    // chosen in the view model.
                    List<TiffPoint> tpts = PointGroupHelper.loadTiffPoints(dictionary, vm.BoundaryId, progressWindow);
                    List<CogoPoint> dpts = PointGroupHelper.ConvertTiffPointsToCogoPoints(tpts);
                    bool success = AutoCAD.Mthd_SPDPntGrp_Create(EntryPoint.pgmVM.selectedPointGroup, dpts, PointGroup.PointGroupCreationType.NEW, "");
                }

                // The progress bar is closed whether or not points were created.
                progressWindow.closeProgressBar();
            }
        }
    }
}
