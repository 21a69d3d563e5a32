/*
 * Converts a raster file into imported points by running an external TiffProcessor.exe in the
 * background behind a progress form, reading its percentage output and collecting the JSON it
 * writes to the temp folder. LoadTiff_EXE chains two such background runs, one for the conversion
 * and one to deserialize the JSON. It then turns the points into COGO points, reserves the next
 * free "DEM_n" name in the shared point group list, imports the points and refreshes the layout.
 */
using CYLAVIO.Models;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Models.Raster;
using CYLAVIO.Repository;
using CYLAVIO.ViewModels.PG_VMs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        /// <summary>
        /// Shows a modal-free progress form while the work runs on the thread pool, and returns
        /// default(TResult) if the work throws OperationCanceledException. Any other exception
        /// propagates, and the using block still disposes the form.
        /// </summary>
        private static async Task<TResult> RunWithProgressAsync<TResult>(
            string statusText,
            Func<CancellationToken, IProgress<int>, Task<TResult>> work
        )
        {
            using (var progressForm = new ProgressForm())
            {
                var cts = new CancellationTokenSource();
                progressForm.StatusText = statusText;

                // Progress<int> is created on the calling thread, so reports made from the
                // background task are posted back to that thread's synchronization context, where
                // the form can be updated.
                var progress = new Progress<int>(value => progressForm.ReportProgress(value));

                TResult result = default(TResult);

                try
                {
                    // run work in background so UI can update
                    result = await Task.Run(() => work(cts.Token, progress));
                }
                catch (OperationCanceledException)
                {
                }

                progressForm.Close();
                return result;
            }
        }

        private static async Task<string> RunTiffProcessorAsync(
            string rasterPath,
            double spacingX,
            double spacingY,
            CancellationToken ct,
            IProgress<int> progress
        )
        {
            // The converter's result is expected at a temp path named after the raster, for
            // example site.tif gives site.json in the temp folder.
            string outputPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(rasterPath) + ".json");

            // path to the EXE shipped next to our DLL
            string exePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "TiffProcessor.exe");
            // The raster path is quoted so paths with spaces stay one argument; the spacings are
            // formatted with the current culture.
            string arguments = string.Format("\"{0}\" {1} {2}", rasterPath, spacingX, spacingY);

            // ------------------------------------------------
            // SET UP PROCESS TO RUN OUR EXE
            // ------------------------------------------------
            var psi = new ProcessStartInfo(exePath, arguments);

            // we don't want a window, and we DO want to read stdout
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;

            using (Process exe = new Process())
            {
                exe.StartInfo = psi;
                // Removing any earlier JSON makes the File.Exists check after exit reflect only
                // this run; File.Delete does nothing if the file is absent.
                File.Delete(outputPath);
                exe.Start();
                // Drain standard error so the converter cannot block on a full pipe.
                Task<string> errorTask = exe.StandardError.ReadToEndAsync();

                // Cancellation is checked only between output lines. A null line at end of stream,
                // or any non-numeric line, fails TryParse and is skipped.
                while (!exe.HasExited)
                {
                    if (ct.IsCancellationRequested)
                    {
                        try { exe.Kill(); } catch { }
                        ct.ThrowIfCancellationRequested();
                    }

                    // the EXE writes its progress percentage line by line
                    string line = await exe.StandardOutput.ReadLineAsync();
                    if (int.TryParse(line, out int percent))
                        progress.Report(percent);
                }

                exe.WaitForExit();
                // A non-zero exit code or a missing JSON file yields null, which LoadTiff_EXE
                // treats as a reason to stop.
                if (exe.ExitCode != 0 || !File.Exists(outputPath))
                    return null;
            }

            return outputPath;
        }

        //===============================
        // TIF to XYZ Function
        //===============================
        public static async Task LoadTiff_EXE(IDEM_PG_VM VM)
        {
            string dataPath = await RunWithProgressAsync("Processing raster...", async (ct, progress) =>
            {
                progress.Report(0);

                string rasterPath = ValidationHelper.NormalizeAlias(ValidationHelper.Replace(PointGroupMethod.FileUsed));

                // The same field spacing is passed for both the X and the Y direction.
                return await RunTiffProcessorAsync(rasterPath, VM.FieldSpacing, VM.FieldSpacing, ct, progress);
            });

            // Stops here if the conversion failed, was cancelled or produced no output file.
            if (string.IsNullOrEmpty(dataPath))
                return;

            List<TiffPoint> tiffPoints = await RunWithProgressAsync("Processing UI...", async (ct, progress) =>
            {
                progress.Report(0);

                // Deserialize points
                var points = JsonConvert.DeserializeObject<List<TiffPoint>>(File.ReadAllText(dataPath));

                progress.Report(30);
                return points;
            }
            );

            // A null or empty point list imports nothing and leaves the name list unchanged.
            if (tiffPoints != null && tiffPoints.Count > 0)
            {
                var cogoPts = tiffPoints.Select(t => t.ToCogoPoint()).ToList();

                string label = "DEM_";
                int index = 1;
                string name = label + index.ToString();

                // Picks the first unused suffix; if DEM_1 and DEM_2 already exist, the loop ends
                // at DEM_3.
                while (EntryPoint.pgmVM.PointGroupNames.Contains(name))
                {
                    index++;
                    name = label + index.ToString();
                }

                EntryPoint.pgmVM.PointGroupNames.Add(name);

                ImportHelper.ImportPointGroup(VM.SelectedCoordSystem, cogoPts, 0.0, "");

                EntryPoint.pgmVM.RefreshLayoutData();
            }
        }
    }
}
