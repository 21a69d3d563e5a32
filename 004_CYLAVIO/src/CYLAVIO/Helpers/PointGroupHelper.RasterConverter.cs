/*
 * Runs a bundled Python interpreter on a source path, optionally adding text built from a drawing
 * entity's outline, and returns TIFF points from its result. Integer lines on the process's
 * standard output are passed to the progress reporter, and cancellation kills the process. After a
 * zero exit code, the points are read from a fixed CSV path under the project folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CYLAVIO.Commands;
using CYLAVIO.Models;
using CYLAVIO.Models.Raster;
using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        public static async Task<List<TiffPoint>> ConfigurationFileForTifFilesForIDEM(
            string sourcePath,
            bool isEnabled,
            ObjectId entityId,
            CancellationToken cancellationToken,
            IProgress<int> progress)
        {
            // Boundary text is built only for a non-null entity, so the process can run without a
            // boundary.
            string boundaryText = entityId != ObjectId.Null ? ContourImporter.BuildPolylineText(entityId) : "";
            // The interpreter path is resolved from the executing assembly's folder, not the
            // working directory.
            string pythonPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Python38\python.exe");
            string arguments = string.Concat("", sourcePath, "", boundaryText);

            var processInfo = new ProcessStartInfo
            {
                FileName = pythonPath,
                Arguments = arguments,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            List<TiffPoint> tiffPoints;

            using (var process = new Process() { StartInfo = processInfo })
            {
                process.Start();
                Task<string> errorTask = process.StandardError.ReadToEndAsync();

                // The loop ends only when the converter closes standard output; standard error is
                // read in the background so the converter never blocks on it.
                while (!process.StandardOutput.EndOfStream)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Kill can throw if the process has already exited, so that error is
                        // ignored and the cancellation exception still surfaces.
                        try { process.Kill(); } catch { }
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    string line = await process.StandardOutput.ReadLineAsync();
                    // Lines that are not integers are skipped; for example, a line "42" reports
                    // 42.
                    if (int.TryParse(line, out int pct))
                    {
                        progress.Report(pct);
                    }
                }

                process.WaitForExit();
                // Awaiting the error task only after exit gives the complete error text for the
                // exception.
                string errorText = await errorTask;
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("Converter exited with code " + process.ExitCode + ": " + errorText);
                }

                var csvPath = Path.Combine(CommonStaticClass.ProjectFolder, @"configuration_file\output.csv");
                // The CSV is read only after a zero exit code, so a failed run throws instead of
                // reading the file.
                tiffPoints = HelperMethods.ReadTiffPointsFromCsv(csvPath);
            }

            return tiffPoints;
        }
    }
}
