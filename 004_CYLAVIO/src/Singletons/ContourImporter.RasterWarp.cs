/*
 * Cuts a raster down to a rectangle given by drawing extents, either in-process through GDAL's
 * warp utility or by running an external tool located from an assembly path. WarpRaster reads the
 * input's geo-transform, checks the requested bounds against the image footprint, runs the warp
 * into outputPath and then closes both datasets. WarpRasterAsync wraps the same inputs in a
 * hand-built async state machine and returns its task. RunExternalWarpTool formats the bounds into
 * a command line, runs the tool with its output captured, logs both streams and turns the exit
 * code into a bool, reporting failures in a message box.
 */
using OSGeo.GDAL;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class ContourImporter
    {
        public static void WarpRaster(string inputPath, string outputPath, Extents3d extents, double outputWidth, double outputHeight)
        {
            // The geo-transform comes from a text lookup on the file and is parsed separately,
            // while the pixel dimensions come from the dataset opened next; both describe the same
            // input file.
            string geoTransformSource = InstanceHolder01512.Invoke(inputPath, StringTable.ReadInternedString(123050));
            double[] geoTransform = ParseGeoTransform(geoTransformSource);
            Dataset baseDs = GdalDatasetOpener.Invoke(inputPath, (Access)ResourceConstants.ReadInt32(94576));
            // When the open fails, the method only logs and returns, so callers get no signal
            // beyond the console text.
            if (baseDs == null)
            {
                Console.WriteLine(StringTable.ReadInternedString(2672));
                return;
            }

            // The corner value is reused for each read; X and Y of both corners are taken from the
            // extents' min and max points.
            Point3d corner = ExtentsMinPointReader.Invoke(ref extents);
            double minX = Point3dPlanarCoordinateReader.Invoke(ref corner);
            corner = ExtentsMaxPointReader.Invoke(ref extents);
            double maxX = Point3dPlanarCoordinateReader.Invoke(ref corner);
            corner = ExtentsMinPointReader.Invoke(ref extents);
            double minY = Point3dYReader.Invoke(ref corner);
            corner = ExtentsMaxPointReader.Invoke(ref extents);
            double maxY = Point3dYReader.Invoke(ref corner);

            double pixelWidth = geoTransform[ResourceConstants.ReadInt32(94644)];
            // The absolute value is used because the vertical step in a north-up geo-transform is
            // normally negative, while the warp arguments need a positive size.
            double pixelHeight = AbsoluteValueCalculator.Invoke(geoTransform[ResourceConstants.ReadInt32(94648)]);
            double imageMinX = geoTransform[ResourceConstants.ReadInt32(94652)];
            double imageMaxY = geoTransform[ResourceConstants.ReadInt32(94656)];
            // Example: origin X 1000, step 2 and a 500-pixel width give imageMaxX = 2000; origin Y
            // 5000, step -2 and 300 rows give imageMinY = 4400, so the footprint spans 1000..2000
            // by 4400..5000.
            double imageMaxX = imageMinX + geoTransform[ResourceConstants.ReadInt32(94660)] * GdalRasterWidthGetter.Call(baseDs);
            double imageMinY = imageMaxY + geoTransform[ResourceConstants.ReadInt32(94664)] * RasterRowCountReader.Call(baseDs);

            // This runs with the requested bounds before the containment check, so it still takes
            // effect when the check below throws.
            CreateRectangleDataSource(minX, minY, maxX, maxY);

            // If any of the first three bounds falls outside the footprint, the outcome is fixed
            // by a constant flag; only when all three pass is the top edge compared with
            // imageMaxY.
            if (minX < imageMinX || maxX > imageMaxX || minY < imageMinY
                ? ResourceConstants.ReadInt32(94668) != 0
                : maxY > imageMaxY)
            {
                throw new Exception(StringTable.ReadInternedString(139401));
            }
            // The four boxed bounds go in min X, min Y, max X, max Y order, followed by the two
            // pixel sizes read from the input's geo-transform.
            string[] warpArgs = new[]
            {
            StringTable.ReadInternedString(2733),
            StringTable.ReadInternedString(139504), StringTable.ReadInternedString(139511),
             DoubleBoxer.Invoke(ref minX), DoubleBoxer.Invoke(ref minY), DoubleBoxer.Invoke(ref maxX), DoubleBoxer.Invoke(ref maxY), StringTable.ReadInternedString(2747),
             DoubleBoxer.Invoke(ref pixelWidth), DoubleBoxer.Invoke(ref pixelHeight),
            StringTable.ReadInternedString(139518), StringTable.ReadInternedString(139551)
            };
            GDALWarpAppOptions options = GdalWarpOptionsFactory.Invoke(warpArgs);

            // The input dataset is the single source of the warp; the result is written to
            // outputPath.
            Dataset resultDs = GdalWarpRunner.Invoke(outputPath, new[] { baseDs }, options, null, null);//生成新影像

            if (resultDs == null)
            {
                Console.WriteLine(StringTable.ReadInternedString(139572));
                return;
            }

            // 关闭资源
            GdalDatasetDisposer.Call(baseDs);
            // Both datasets are closed here on the success path only, after the output has been
            // produced.
            GdalDatasetDisposer.Call(resultDs);
            Console.WriteLine(StringTable.ReadInternedString(139623));
        }

        /// <summary>
        /// The work runs inside ConversionStateMachine; Start runs its first step on the calling
        /// thread, and the returned task finishes when the machine reaches its end state.
        /// </summary>
        public static Task WarpRasterAsync(string inputPath, string outputPath, Extents3d extents)
        {
            ConversionStateMachine stateMachine = new ConversionStateMachine();
            stateMachine.Builder = AsyncBuilderFactoryVm.Invoke();
            stateMachine.InputPath = inputPath;
            stateMachine.OutputPath = outputPath;
            stateMachine.Extents = extents;
            stateMachine.State = ResourceConstants.ReadInt32(94732);
            stateMachine.Builder.Start<ConversionStateMachine>(ref stateMachine);
            return AsyncBuilderTaskGetter.Invoke(ref stateMachine.Builder);
        }

        public static bool RunExternalWarpTool(string inputPath, string outputPath, Extents3d extents)
        {
            Point3d corner = ExtentsMinPointReader.Invoke(ref extents);
            double minX = Point3dPlanarCoordinateReader.Invoke(ref corner);
            corner = ExtentsMinPointReader.Invoke(ref extents);
            double minY = Point3dYReader.Invoke(ref corner);
            corner = ExtentsMaxPointReader.Invoke(ref extents);
            double maxX = Point3dPlanarCoordinateReader.Invoke(ref corner);
            corner = ExtentsMaxPointReader.Invoke(ref extents);
            double maxY = Point3dYReader.Invoke(ref corner);
            // 切图命令
            string assemblyLocation = AssemblyLocationReader.Call(SingletonHolder09516.Invoke());
            // The tool is looked up relative to a directory derived from the assembly location,
            // not the current working directory.
            string toolDirectory = StateHolder99.Invoke(assemblyLocation);
            string toolPath = InstanceHolder0039.Invoke(toolDirectory, StringTable.ReadInternedString(138014));
            // The file-existence result, as 0 or 1, is compared with a constant; on a match the
            // path is shown to the user and the method returns without starting anything.
            if ((System.IO.File.Exists(toolPath) ? 1 : 0) == ResourceConstants.ReadInt32(94736))
            {
                MessageBoxShower.Invoke(SingletonHolder11812.Invoke(StringTable.ReadInternedString(138936), toolPath));
                return ResourceConstants.ReadInt32(94740) != 0;
            }
            string argumentFormat = StringTable.ReadInternedString(138989);
            // Each value goes into the slot its format placeholder expects: input and output
            // paths, then min X, min Y, max X, max Y.
            object[] formatArgs = new object[ResourceConstants.ReadInt32(94744)];
            formatArgs[ResourceConstants.ReadInt32(94748)] = inputPath;
            formatArgs[ResourceConstants.ReadInt32(94752)] = outputPath;
            formatArgs[ResourceConstants.ReadInt32(94756)] = minX;
            formatArgs[ResourceConstants.ReadInt32(94760)] = minY;
            formatArgs[ResourceConstants.ReadInt32(94764)] = maxX;
            formatArgs[ResourceConstants.ReadInt32(94768)] = maxY;
            string arguments = string.Format(argumentFormat, formatArgs);
            ProcessStartInfo startInfo = ProcessStartInfoFactory.Invoke();
            ProcessFileNameSetter.Call(startInfo, toolPath);
            ProcessArgumentsSetter.Call(startInfo, arguments);
            // Reading StandardOutput and StandardError below requires both redirect flags to be
            // true, which also requires shell execution to be off.
            ShellExecuteFlagSetter.Call(startInfo, ResourceConstants.ReadInt32(94772) != 0);
            StdOutRedirectSetter.Call(startInfo, ResourceConstants.ReadInt32(94776) != 0);
            StdErrRedirectSetter.Call(startInfo, ResourceConstants.ReadInt32(94780) != 0);
            ProcessNoWindowSetter.Call(startInfo, ResourceConstants.ReadInt32(94784) != 0);
            try
            {
                Process process = ExternalProcessFactory.Invoke();
                ProcessStartInfoAssigner.Call(process, startInfo);
                try
                {
                    ProcessStarter.Call(process);
                    // Standard output and standard error are read to the end before the wait call, and
                    // both are logged before the exit code is checked.
                    Task<string> errorTask = Task.Run(() => StreamContentReader.Call(ProcessStdErrReader.Call(process)));
                    string output = StreamContentReader.Call(ProcessStandardOutputGetter.Call(process));
                    string error = errorTask.Result;
                    ProcessExitWaiter.Call(process);
                    DebugMessageLogger.Invoke(SingletonHolder11812.Invoke(StringTable.ReadInternedString(139062), output));
                    DebugMessageLogger.Invoke(SingletonHolder11812.Invoke(StringTable.ReadInternedString(139087), error));
                    // The unsigned cast makes negative exit codes count as large values; for
                    // example -1 becomes 4294967295 and is treated as above the limit.
                    if ((uint)ProcessExitCodeReader.Call(process) > (uint)ResourceConstants.ReadInt32(94788))
                    {
                        MessageBoxShower.Invoke(string.Format(StringTable.ReadInternedString(139110), ProcessExitCodeReader.Call(process), error));
                        return ResourceConstants.ReadInt32(94792) != 0;
                    }
                    return ResourceConstants.ReadInt32(94796) != 0;
                }
                finally
                {
                    // The process is disposed on every path out of the inner block, including both
                    // early returns.
                    if (process != null) ResourceDisposeInvoker.Call(process);
                }
            }
            catch (Exception ex)
            {
                // Any exception from creating, starting, reading or waiting on the process is
                // shown with its message and mapped to a constant result instead of propagating.
                MessageBoxShower.Invoke(SingletonHolder11812.Invoke(StringTable.ReadInternedString(139235), ExceptionMessageReader.Call(ex)));
                return ResourceConstants.ReadInt32(94800) != 0;
            }
        }
    }
}
