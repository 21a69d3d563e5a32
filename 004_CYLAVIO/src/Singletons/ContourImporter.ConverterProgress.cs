/*
 * Launches an external converter process and relays its progress. RunConverterAsync builds the
 * converter's command line from an input path, an output path and the planar bounds of a drawing
 * extent, starts the process, and then polls its exit state. ConverterProcessContext and
 * ProgressScope share one progress window: ProgressScope feeds the process's standard output lines
 * into that window, and ConverterProcessContext kills the process if the window reports
 * cancellation. The two reporter classes are callbacks that turn a fractional completion into a
 * percent on a BackgroundWorker and return a code that depends on whether cancellation is pending.
 */
using System;
using CYLAVIO;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class ContourImporter
    {
        private sealed partial class ProgressReporter
        {
            public BackgroundWorker Worker;

            /// <summary>
            /// Multiplies the fraction by a stored factor and truncates it to an int by the cast.
            /// The return value is one of two stored codes, chosen by whether the worker has a
            /// pending cancellation.
            /// </summary>
            internal int ReportProgress(double complete, IntPtr message, IntPtr data)
            {
                int percent = (int)(complete * ResourceConstants.ReadDouble(233552));
                WorkerProgressReporter.ReportProgress(Worker, percent);
                return WorkerCancellationChecker.IsCancellationPending(Worker) ? ResourceConstants.ReadInt32(233564) : ResourceConstants.ReadInt32(233560);
            }
        }

        private sealed class ProgressScope
        {
            public ProgressWindowService ProgressWindow;

            /// <summary>The converter writes its progress as whole percents, one a line.</summary>
            internal void OnOutputDataReceived(object sender, DataReceivedEventArgs e)
            {
                // Any line that does not parse as an int is dropped and leaves the window
                // unchanged, for example "42%" or the null that ends the stream. A line of "42"
                // sets the window to 42.
                if (int.TryParse(e.Data, out int percent)) ProgressWindow.UpdateProgress(percent);
            }
        }

        private sealed class ConverterProcessContext
        {
            public Process Process;
            public ProgressScope Scope;

            internal void WatchProcess()
            {
                try
                {
                    // A null Process ends the watch at once without polling.
                    while (Process != null && !ProcessExitChecker.HasExited(Process))
                    {
                        // On cancellation the loop always breaks, whether the kill succeeds or
                        // fails, so the watch never retries the kill.
                        if (ProgressCancellationChecker.IsCancelled(Scope.ProgressWindow))
                        {
                            try
                            {
                                ProcessKiller.Kill(Process);
                                Console.WriteLine(StringTable.ReadInternedString(197500));
                            }
                            catch (Exception exkill)
                            {
                                Console.WriteLine(SingletonHolder11812.CreateString(StringTable.ReadInternedString(197581), ExceptionMessageReader.GetExceptionMessage(exkill)));
                            }
                            break;
                        }
                        // Pauses for a stored interval between checks instead of polling
                        // continuously.
                        ThreadSleeper.Sleep(ResourceConstants.ReadInt32(233576));
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        private sealed class ConversionProgressReporter
        {
            public BackgroundWorker Worker;

            /// <summary>
            /// Works the same way as ProgressReporter.ReportProgress, but reads its scale factor
            /// and its two return codes from different stored entries.
            /// </summary>
            internal int ReportProgress(double complete, IntPtr message, IntPtr data)
            {
                int percent = (int)(complete * ResourceConstants.ReadDouble(233584));
                WorkerProgressReporter.ReportProgress(Worker, percent);
                return WorkerCancellationChecker.IsCancellationPending(Worker) ? ResourceConstants.ReadInt32(233596) : ResourceConstants.ReadInt32(233592);
            }
        }

        private static async Task RunConverterAsync(string inputPath, string outputPath, Extents3d extents)
        {
            // The converter executable is looked up in the directory that holds the executing
            // assembly, not in the current working directory.
            string sourceFolder = AssemblyLocationReader.GetLocation(SingletonHolder09516.GetExecutingAssembly());
            string fileName = StateHolder99.GetDirectoryName(sourceFolder);
            string tempToken = System.IO.Path.GetTempPath();
            string outputFile = InstanceHolder0039.Combine(fileName, StringTable.ReadInternedString(138014));
            // The extent is read by reference once for each coordinate. Only X and Y of the min
            // and max corners reach the command line, so Z plays no part.
            Point3d point = ExtentsMinPointReader.GetMinPoint(ref extents);
            double minX = Point3dPlanarCoordinateReader.GetX(ref point);
            point = ExtentsMinPointReader.GetMinPoint(ref extents);
            double minY = Point3dYReader.GetY(ref point);
            point = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double maxX = Point3dPlanarCoordinateReader.GetX(ref point);
            point = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double maxY = Point3dYReader.GetY(ref point);

            ProcessStartInfo startInfo = ProcessLaunchInfoFactory.CreateStartInfo(outputFile);
            object[] arguments = new object[ResourceConstants.ReadInt32(233600)];
            arguments[ResourceConstants.ReadInt32(233604)] = inputPath;
            arguments[ResourceConstants.ReadInt32(233608)] = outputPath;
            arguments[ResourceConstants.ReadInt32(233612)] = minX;
            arguments[ResourceConstants.ReadInt32(233616)] = minY;
            arguments[ResourceConstants.ReadInt32(233620)] = maxX;
            arguments[ResourceConstants.ReadInt32(233624)] = maxY;
            ProcessArgumentsSetter.SetArguments(startInfo, string.Format(StringTable.ReadInternedString(138989), arguments));
            ShellExecuteFlagSetter.SetFlag(startInfo, ResourceConstants.ReadInt32(233628) != 0);
            StdOutRedirectSetter.SetFlag(startInfo, ResourceConstants.ReadInt32(233632) != 0);
            StdErrRedirectSetter.SetFlag(startInfo, ResourceConstants.ReadInt32(233636) != 0);
            ProcessNoWindowSetter.SetFlag(startInfo, ResourceConstants.ReadInt32(233640) != 0);

            int exitCode = StringLength.GetLength(ProcessArgumentsReader.GetText(startInfo));
            Process process = ExternalProcessFactory.CreateProcess();
            ProcessStartInfoAssigner.SetStartInfo(process, startInfo);
            ProcessStarter.Start(process);
            // Busy-spins on the exit check, with no pause or await, for as long as the exit state
            // matches a stored value.
            while ((ProcessExitChecker.HasExited(process) ? 1 : 0) == ResourceConstants.ReadInt32(233644))
            {
            }
        }
    }
}
