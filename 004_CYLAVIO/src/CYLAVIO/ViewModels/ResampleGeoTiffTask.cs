/*
 * Resamples a GeoTIFF to a requested pixel size with GDAL's warp utility on a BackgroundWorker
 * thread, writes the result to the system temp folder and keeps the output Dataset for later
 * retrieval. Execute drives the work and falls back to a timed progress loop when the warp fails
 * without cancellation. Warp progress reaches the worker through a GCHandle pointer, which
 * DatasetOnPercentChanged turns back into the worker so that pending cancellation can abort GDAL.
 * A separate routine turns band 1 of the stored output into georeferenced 3D points, one per
 * pixel.
 */
using OSGeo.GDAL;
using OSGeo.OSR;
using CYLAVIO.ProgressBar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Point = Teigha.Geometry.Point3d;

namespace CYLAVIO.ViewModels
{
    public class ResampleGeoTiffTask : IProgressTask
    {
        private readonly string inputFilePath;
        private readonly double xRes;
        private readonly double yRes;
        /// <summary>
        /// Set by the warp and read back by GetOutputDataset and by the point-grid builder, which
        /// throws while it is still null.
        /// </summary>
        private Dataset? outputDataset;
        /// <summary>
        /// One point per pixel of band 1, added row by row; stays null until the grid is built.
        /// </summary>
        private List<Point>? points;

        public ResampleGeoTiffTask(string inputFilePath, double xRes, double yRes)
        {
            this.inputFilePath = inputFilePath;
            this.xRes = xRes;
            this.yRes = yRes;
        }

        public void Execute(BackgroundWorker worker, DoWorkEventArgs e)
        {
            bool success = ResampleUsingWarp(inputFilePath, xRes, yRes, worker, e);
            // The fallback runs only when the warp failed and cancellation is not pending; a null
            // worker skips it.
            if (!success && worker != null && !worker.CancellationPending)
            {
                CreateFallbackGrid(worker, e);
            }
            // Result carries only the warp outcome, so it stays false even after the fallback loop
            // finishes.
            e.Result = success;
        }

        private bool ResampleUsingWarp(string inputFilePath, double xRes, double yRes, BackgroundWorker? worker, DoWorkEventArgs e)
        {
            // Wraps the worker so it can travel through GDAL's progress callback as an IntPtr and
            // be resolved again in DatasetOnPercentChanged.
            GCHandle handle = GCHandle.Alloc(worker);
            try
            {
                string tempDir = Path.GetTempPath();
                // For input survey.tif the output is survey_resampled.tif in the temp folder, and
                // -overwrite lets a later run replace it.
                string outputFilePath = Path.Combine(tempDir, Path.GetFileNameWithoutExtension(inputFilePath) + "_resampled.tif");

                Dataset inputDataset = Gdal.Open(inputFilePath, Access.GA_ReadOnly);
                if (inputDataset == null)
                {
                    MessageBox.Show("Failed to open input GeoTIFF.");
                    return false;
                }

                // Build the options as an array of strings
                string[] options = new string[]
                {
                    "-tr", xRes.ToString(),
                    yRes.ToString(),
                    "-overwrite",
                    "-progress"
                };

                // -tr expects the target x and y pixel sizes in the dataset's georeferenced units,
                // in that order.
                GDALWarpAppOptions warpOptions = new GDALWarpAppOptions(options);

                IntPtr[] datasets = new IntPtr[] { IntPtr.Zero };
                datasets[0] = HandleRef.ToIntPtr(Dataset.getCPtr(inputDataset));
                GCHandle datasetsHandle = GCHandle.Alloc(datasets, GCHandleType.Pinned);

                // The lambda ignores GDAL's own data argument and always passes the worker handle,
                // so progress and cancellation reach the worker.
                outputDataset = Gdal.Warp(outputFilePath, new Dataset[] { inputDataset }, warpOptions, new Gdal.GDALProgressFuncDelegate((complete, message, data) => DatasetOnPercentChanged(complete, message, GCHandle.ToIntPtr(handle))), null);
                datasetsHandle.Free();

                if (outputDataset == null)
                {
                    MessageBox.Show("Warping failed. Unable to generate output dataset.");
                    return false;
                }

                // The input is disposed only on success, and the output Dataset stays open in the
                // field.
                inputDataset.Dispose();
                MessageBox.Show("Resampled GeoTIFF created at " + outputFilePath);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error during resampling: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returning 1 tells GDAL to continue and returning 0 asks it to abort, which happens here
        /// when cancellation is pending. dfComplete is a 0 to 1 fraction, so 0.375 reports 37 after
        /// truncation.
        /// </summary>
        private static int DatasetOnPercentChanged(double dfComplete, nint pszMessage, nint pProgressArg)
        {
            if (pProgressArg == IntPtr.Zero)
                return 1;
            GCHandle handle = GCHandle.FromIntPtr(pProgressArg);
            BackgroundWorker? workerLocal = (BackgroundWorker?)handle.Target;
            if (workerLocal != null && workerLocal.CancellationPending)
                return 0;
            else
            {
                workerLocal?.ReportProgress((int)(dfComplete * 100));
                return 1;
            }
        }

        private void CreateFallbackGrid(BackgroundWorker? worker, DoWorkEventArgs e)
        {
            if (worker == null || worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            // Reports 0, 10, … 100 at 50 ms intervals, eleven steps, and checks for cancellation
            // before each one.
            for (int i = 0; i <= 100; i += 10)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                Thread.Sleep(50);
                worker.ReportProgress(i);
            }
        }

        private void CreateOutputAndPoints(BackgroundWorker? worker)
        {
            if (outputDataset == null)
                throw new Exception("outputDataset is null.");

            double[] geoTransform = new double[6];
            // GDAL affine transform: [0] and [3] give the top-left origin, [1] and [5] the pixel
            // size, and [2] and [4] the rotation terms.
            outputDataset.GetGeoTransform(geoTransform);

            Band band = outputDataset.GetRasterBand(1);
            int width = band.XSize;
            int height = band.YSize;
            float[] data = new float[width * height];
            // Reads the whole band into a row-major float buffer, so pixel (row, col) sits at
            // row*width+col.
            band.ReadRaster(0, 0, width, height, data, width, height, 0, 0);

            points = new List<Point>();

            for (int row = 0; row < height; row = row + 1)
            {
                for (int col = 0; col < width; col = col + 1)
                {
                    // Cancellation returns with the points gathered so far and leaves
                    // outputDataset undisposed.
                    if (worker != null && worker.CancellationPending) return;
                    double xGeo = geoTransform[0] + col * geoTransform[1] + row * geoTransform[2];
                    double yGeo = geoTransform[3] + col * geoTransform[4] + row * geoTransform[5];
                    float heightVal = data[row * width + col];
                    points.Add(new Point(xGeo, yGeo, heightVal));
                    // Progress uses the count of pixels before this one: width 4, height 2, row 1,
                    // col 2 gives 6/8 = 75, so the last pixel reports less than 100.
                    int progress = (int)(100 * ((double)(row * width + col) / (double)(width * height)));

                    if (worker != null) 
                    {
                        worker.ReportProgress(progress);
                    }
                }
            }
            outputDataset.Dispose();

            MessageBox.Show("Point grid created.");
        }

        public Dataset? GetOutputDataset()
        {
            return outputDataset;
        }

        public List<Point>? GetPoints()
        {
            return points;
        }
    }
}
