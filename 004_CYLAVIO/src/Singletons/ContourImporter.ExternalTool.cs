/*
 * Runs an external DSLens executable on an input path and builds a warped mosaic with GDAL,
 * reporting every failure to the user through message boxes instead of exceptions. Both tool
 * runners find the executable beside the running assembly, pass the input and output folder on one
 * command line, drain its output and error streams, and judge success by exit code. GetMosaicSize
 * needs a .vrt file beside every input before it opens the inputs, warps them into one output
 * raster and returns that raster's pixel size.
 */
using System;
using System.IO;
using System.Reflection;
using OSGeo.GDAL;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Singletons
{
    partial class ContourImporter
    {
        /// <summary>
        /// Returns true only when the tool starts, runs and exits with code 0; a missing tool, a
        /// thrown exception or any nonzero exit code shows a message box and returns false.
        /// </summary>
        static public bool RunToolChecked(string inputPath, string outputPath)
        {
            bool result = false;
            // The tool path has no extension added, so an assembly in C:\app gives
            // C:\app\DSLensArgs, and that exact file must exist.
            string assemblyLocation = Assembly.GetExecutingAssembly().Location;
            string assemblyFolder = Path.GetDirectoryName(assemblyLocation);
            string toolPath = Path.Combine(assemblyFolder, "DSLensArgs");
            bool toolExists = File.Exists(toolPath);
            if (!toolExists)
            {
                DialogResult dialogResult = MessageBox.Show("Drone Simulation and Lens Corrextion (DSLens) tool not found. Expecting it here: '" + toolPath);
                return result;
            }

            string[] InputArray = { "--simulate", inputPath, "--output_folder", outputPath, "--settings" };
            // The arguments become one space-separated command-line string, in the order
            // --simulate, input, --output_folder, output, --settings.
            string arguments = string.Join(" ", InputArray);
            System.Diagnostics.ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = toolPath;
            startInfo.Arguments = arguments;
            // Redirecting the streams requires UseShellExecute to be false; CreateNoWindow keeps a
            // console window from appearing.
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            try
            {
                System.Diagnostics.Process process = new Process();
                process.StartInfo = startInfo;
                using (System.Diagnostics.Process toolProcess = process)
                {
                    bool started = toolProcess.Start();
                    // Both streams are read to the end before the wait, stderr in the background,
                    // so the tool cannot block on a full pipe.
                    var errorTask = toolProcess.StandardError.ReadToEndAsync();
                    string output = toolProcess.StandardOutput.ReadToEnd();
                    string error = errorTask.Result;
                    // ExitCode is read only after WaitForExit, so the process has ended when it is
                    // checked.
                    toolProcess.WaitForExit();

                    Console.WriteLine("Output from DSLens tool:\n" + output); //Write the output.
                    Console.WriteLine("Error: " + error);

                    // Any nonzero code counts as failure here, and the stderr text is appended to
                    // the message.
                    if (toolProcess.ExitCode != 0)
                    {
                        DialogResult dialogResult = MessageBox.Show("DSLens tool failed with exit code " + toolProcess.ExitCode + error);
                        return result;
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                // Exceptions from starting or reading the process end up here, and the method
                // still returns false.
                DialogResult dialogResult = MessageBox.Show("Error calling DSLens tool, error:\n" + e.Message);
                return result;
            }
        }

        /// <summary>
        /// Does the same work as RunToolChecked, but only an exit code of exactly 1 counts as
        /// failure.
        /// </summary>
        static public bool RunToolUnchecked(string inputPath, string outputPath)
        {
            bool result = false;
            string assemblyLocation = Assembly.GetExecutingAssembly().Location;
            string assemblyFolder = Path.GetDirectoryName(assemblyLocation);
            string toolPath = Path.Combine(assemblyFolder, "DSLensArgs");
            bool toolExists = File.Exists(toolPath);
            if (!toolExists)
            {
                DialogResult dialogResult = MessageBox.Show("Drone Simulation and Lens Corrextion (DSLens) tool not found. Expecting it here: '" + toolPath);
                return result;
            }

            string[] InputArray = { "--simulate", inputPath, "--output_folder", outputPath, "--settings" };
            string arguments = string.Join(" ", InputArray);
            System.Diagnostics.ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = toolPath;
            startInfo.Arguments = arguments;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            try
            {
                System.Diagnostics.Process process = new Process();
                process.StartInfo = startInfo;
                using (System.Diagnostics.Process toolProcess = process)
                {
                    bool started = toolProcess.Start();
                    // Both streams are read to the end before the wait, stderr in the background,
                    // so the tool cannot block on a full pipe.
                    var errorTask = toolProcess.StandardError.ReadToEndAsync();
                    string output = toolProcess.StandardOutput.ReadToEnd();
                    string error = errorTask.Result;
                    toolProcess.WaitForExit();

                    Console.WriteLine("Output from DSLens tool:\n" + output); //Write the output.
                    Console.WriteLine("Error: " + error);

                    // Any other code counts as success, so exit codes 2 or -1 return true.
                    if (toolProcess.ExitCode == 1)
                    {
                        DialogResult dialogResult = MessageBox.Show("DSLens tool failed with exit code " + toolProcess.ExitCode + error);
                        return result;
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error calling DSLens tool, error:\n" + e.Message);
                return result;
            }
        }

        /// <summary>
        /// Returns (width, height) in pixels of the warped mosaic, or (0, 0) when a .vrt is missing
        /// or an input cannot be opened.
        /// </summary>
        static public (int, int) GetMosaicSize(List<string> inputFiles, string outputPath)
        {
            // GDAL warp options: 2047 MB warp memory, multithreaded warping, cubic resampling, and
            // the NUM_THREADS=ALL_CPUS open option.
            string[] warpArgs = { "-wm", "2047",
                    "-multi",
                    "-r", "cubic",
                    "-oo", "NUM_THREADS=ALL_CPUS"
                    };
            int width = 0;
            int height = 0;

            bool allVrtFilesExist = true;
            List<string> vrtFiles = new List<string>();

            foreach (string inputFile in inputFiles)
            {
                // The .vrt path keeps the folder and base name, so "tiles/a.tif" is checked as
                // "tiles/a.vrt".
                string vrtFile = Path.ChangeExtension(inputFile, ".vrt");
                bool vrtExists = File.Exists(vrtFile);
                if (!vrtExists)
                {
                    MessageBox.Show("Generating VRT file for " + inputFile + ".");
                    // Every input is still checked after a miss, so the user gets one message for
                    // each missing .vrt.
                    allVrtFilesExist = false;
                }
                vrtFiles.Add(vrtFile);
            }

            // If any of the VRT files is missing, don't go on.
            if (!allVrtFilesExist)
            {
                return (width, height); // Stop now.
            }

            List<Dataset> vrt_datasets = new List<Dataset>();
            List<double[]> corners = new List<double[]>();
            List<int[]> sizes = new List<int[]>();

            foreach (string file in inputFiles)
            {
                // The input paths are opened here, in list order, and the datasets stay open until
                // after the warp.
                Dataset ds = Gdal.Open(file, Access.GA_ReadOnly);
                if (ds == null)
                {
                    MessageBox.Show($"Failed to open {file}");
                    // Datasets opened before the failure are disposed before returning.
                    foreach (Dataset opened in vrt_datasets) opened.Dispose();
                    return (width, height);
                }

                // Each geotransform holds six affine coefficients, and the corners and sizes lists
                // stay in step with vrt_datasets.
                double[] gt = new double[6];
                ds.GetGeoTransform(gt);
                corners.Add(gt);

                int piRasterXSize = ds.RasterXSize;
                int piRasterYSize = ds.RasterYSize;
                sizes.Add(new int[] { piRasterXSize, piRasterYSize });
                vrt_datasets.Add(ds);
            }

            var warp_cOptions = new GDALWarpAppOptions(warpArgs);

            // All open inputs are warped together into one raster at outputPath, with no progress
            // callback.
            Dataset ds_out = Gdal.Warp(outputPath, vrt_datasets.ToArray(), new GDALWarpAppOptions(warpArgs), null, null);
            double[] gt_ds = new double[6];
            ds_out.GetGeoTransform(gt_ds);
            string outputVrtFile = Path.ChangeExtension(outputPath, ".vrt");
            // The output's geotransform is passed to WriteGeoTransform together with a .vrt path
            // built from outputPath.
            WriteGeoTransform(outputVrtFile, gt_ds);

            var warp_ySize = ds_out.RasterYSize;
            var warp_xSize = ds_out.RasterXSize;
            // The sizes are read before the output is disposed; the inputs are disposed only after
            // the warp has finished with them.
            ds_out.Dispose();
            foreach (Dataset vrt_dataset in vrt_datasets)
            {
                vrt_dataset.Dispose();
            }

            // Width comes first, matching RasterXSize, then height.
            return (warp_xSize, warp_ySize);
        }
    }
}
