/*
 * Imports OGR vector data into the current drawing and drives an external command-line tool that
 * sits beside the assembly. ExportLayerToModelSpace walks the features of an OGR layer, turns each
 * geometry into a polyline through ConvertToPolyline and appends it to model space inside one
 * transaction. RunExternalProcessWithExtents and RunExternalProcessWithArgs start the same tool
 * file with different argument sets. Both read integer progress lines from its standard output,
 * report them to a BackgroundWorker and kill the tool when cancellation is pending.
 * CreateRectangleDataSource writes a one-feature polygon dataset to the temp folder and returns
 * its path.
 */
using LanlaZa.ApplicationServices;
using OSGeo.OGR;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Singletons
{
    internal partial class ContourImporter
    {
        /// <summary>
        /// Reads features from ogrLayer and adds one polyline per geometry to the model space of
        /// the current document's database, all under a single transaction.
        /// </summary>
        public static void ExportLayerToModelSpace(Layer ogrLayer)
        {
            Document lanlaZaDoc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(lanlaZaDoc);
            // Rewinds the layer so the loop below starts at the first feature even if the layer
            // was read before.
            OgrLayerReadingResetter.ResetReading(ogrLayer);
            Feature feature;
            Teigha.DatabaseServices.Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
            try
            {
                // The block table is opened first because the model space record id is looked up
                // from it on the next line; both open modes come from the constant table.
                Teigha.DatabaseServices.BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(94372)) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord blockTableRecord = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, Teigha.DatabaseServices.BlockTableRecord.ModelSpace), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(94376)) as Teigha.DatabaseServices.BlockTableRecord;
                // GetNextFeature returns null once the layer is exhausted, which ends the loop.
                while ((feature = OgrNextFeatureReader.GetNextFeature(ogrLayer)) != null)
                {
                    Geometry geom = OgrFeatureGeometryGetter.GetGeometryRef(feature);
                    // A feature without geometry adds nothing, but it still reaches the disposal
                    // call below.
                    if (geom != null)
                    {
                        Teigha.DatabaseServices.Polyline polyline = ConvertToPolyline(geom);
                        // Applying database defaults before the append gives the new polyline the
                        // database's current settings rather than none.
                        EntityDefaultsApplier.SetDatabaseDefaults(polyline);
                        Teigha.DatabaseServices.ObjectId objectId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline);
                        // The entity is first appended to the model space record and then
                        // registered with the transaction as a new object.
                        EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(94380) != 0);
                    }
                    OgrFeatureDisposer.DisposeFeature(feature);
                }
                // Commit happens once, after every feature; an exception inside the loop skips it
                // and the transaction is only disposed.
                TransactionCommitter.Commit(transaction);
            }
            finally
            {
                if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
            }
        }

        /// <summary>
        /// Builds a polyline whose vertices follow the points of ogrGeom in order, taking only X
        /// and Y per vertex and carrying Z through the elevation.
        /// </summary>
        private static Teigha.DatabaseServices.Polyline ConvertToPolyline(Geometry ogrGeom)
        {
            Teigha.DatabaseServices.Polyline polyline = EmptyPolylineFactory.CreatePolyline();
            int vertexCount = ResourceConstants.ReadInt32(94384);
            // One counter serves as both the OGR point index and the polyline vertex index, so
            // vertex i is always point i; the point count is read again on every pass.
            for (; vertexCount < OgrPointCounter.GetPointCount(ogrGeom); vertexCount += ResourceConstants.ReadInt32(94424))
            {
                // A fresh coordinate array per point; the slots read for X and Y on the next lines
                // are indices from the constant table.
                double[] coordinates = new double[ResourceConstants.ReadInt32(94388)];
                GeometryPointReader.GetPoint(ogrGeom, vertexCount, coordinates);
                Teigha.Geometry.Point2d point2d = default;
                Point2dAssigner.InitPoint2d(ref point2d, coordinates[ResourceConstants.ReadInt32(94392)], coordinates[ResourceConstants.ReadInt32(94396)]);
                PolylineVertexAtIndexAdder.AddVertexAt(polyline, vertexCount, point2d, ResourceConstants.ReadDouble(94400), ResourceConstants.ReadDouble(94408), ResourceConstants.ReadDouble(94416));
                // Runs on every pass with the current point's Z, so the call made for the last
                // point is the final one.
                PolylineDisplayPropertySetter.SetElevation(polyline, OgrGeometryZReader.GetZ(ogrGeom, vertexCount));
            }
            return polyline;
        }
        /// <summary>
        /// Runs the external tool on inputPath and outputPath clipped to the X/Y bounds of extents
        /// and returns a flag for the outcome; all return values come from the constant table.
        /// </summary>
        public static bool RunExternalProcessWithExtents(string inputPath, string outputPath, Teigha.DatabaseServices.Extents3d extents, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            // Each coordinate takes a fresh copy of the corner point; for extents
            // (100,200,0)-(300,450,0) this gives minX 100, minY 200, maxX 300, maxY 450.
            Teigha.Geometry.Point3d corner = ExtentsMinPointReader.GetMinPoint(ref extents);
            double minX = Point3dPlanarCoordinateReader.GetX(ref corner);
            corner = ExtentsMinPointReader.GetMinPoint(ref extents);
            double minY = Point3dYReader.GetY(ref corner);
            corner = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double maxX = Point3dPlanarCoordinateReader.GetX(ref corner);
            corner = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double maxY = Point3dYReader.GetY(ref corner);
            string assemblyLocation = AssemblyLocationReader.GetLocation(SingletonHolder09516.GetExecutingAssembly());
            string assemblyDirectory = StateHolder99.GetDirectoryName(assemblyLocation);
            string toolPath = InstanceHolder0039.CombinePath(assemblyDirectory, StringTable.ReadInternedString(138014));
            // The tool file's existence is compared with a table flag; on a match the user is
            // shown the tool path and the method returns without starting anything.
            if (File.Exists(toolPath) == (ResourceConstants.ReadInt32(94428) != 0))
            {
                MessageBoxShower.Show(SingletonHolder11812.CreateString(StringTable.ReadInternedString(138936), toolPath));
                return ResourceConstants.ReadInt32(94432) != 0;
            }
            string argumentFormat = StringTable.ReadInternedString(138989);
            object[] formatArgs = new object[ResourceConstants.ReadInt32(94436)];
            formatArgs[ResourceConstants.ReadInt32(94440)] = inputPath;
            formatArgs[ResourceConstants.ReadInt32(94444)] = outputPath;
            formatArgs[ResourceConstants.ReadInt32(94448)] = minX;
            formatArgs[ResourceConstants.ReadInt32(94452)] = minY;
            formatArgs[ResourceConstants.ReadInt32(94456)] = maxX;
            formatArgs[ResourceConstants.ReadInt32(94460)] = maxY;
            // The six values are placed at array slots taken from the table, and the format
            // string's placeholders pick them by those slot numbers, so the slots and the format
            // must agree.
            string arguments = string.Format(argumentFormat, formatArgs);
            ProcessStartInfo startInfo = ProcessStartInfoFactory.Create();
            ProcessFileNameSetter.SetFileName(startInfo, toolPath);
            ProcessArgumentsSetter.SetArguments(startInfo, arguments);
            // These four flags decide whether the output streams read below are redirected;
            // reading them needs redirection and no shell execute.
            ShellExecuteFlagSetter.SetUseShellExecute(startInfo, ResourceConstants.ReadInt32(94464) != 0);
            StdOutRedirectSetter.SetRedirectStandardOutput(startInfo, ResourceConstants.ReadInt32(94468) != 0);
            StdErrRedirectSetter.SetRedirectStandardError(startInfo, ResourceConstants.ReadInt32(94472) != 0);
            ProcessNoWindowSetter.SetCreateNoWindow(startInfo, ResourceConstants.ReadInt32(94476) != 0);
            ProcessStartInfo processStartInfo = startInfo;
            try
            {
                Process process = ExternalProcessFactory.CreateProcess();
                ProcessStartInfoAssigner.SetStartInfo(process, processStartInfo);
                Process runningProcess = process;
                try
                {
                    bool started = ProcessStarter.Start(runningProcess);
                    // Cancellation is checked only once, right after the start; when pending, the
                    // tool is killed, e.Cancel is set and nothing is read.
                    if (WorkerCancellationChecker.IsCancellationPending(bgw))
                    {
                        ProcessKiller.Kill(runningProcess);
                        BackgroundWorkCancelSetter.SetCancel(e, ResourceConstants.ReadInt32(94480) != 0);
                        return ResourceConstants.ReadInt32(94484) != 0;
                    }
                    // stderr is read in the background from here on, so its pipe cannot fill
                    // while stdout is read below.
                    var standardErrorTask = ProcessStdErrReader.GetStandardError(runningProcess).ReadToEndAsync();
                    // Only the first stdout line is treated as progress; a line that is not an
                    // integer is ignored.
                    string outputLine = TextLineReader.ReadLine(ProcessStdoutStreamGetter.GetStandardOutput(runningProcess));
                    int progress = default;
                    if (IntegerTextParser.TryParse(outputLine, ref progress))
                    {
                        WorkerProgressReporter.ReportProgress(bgw, progress);
                    }
                    // Both streams are drained before waiting for exit.
                    string standardOutput = StreamContentReader.ReadToEnd(ProcessStdoutStreamGetter.GetStandardOutput(runningProcess));
                    // Waiting comes after stdout has been read to its end, so the tool never
                    // blocks on a full output pipe.
                    ProcessExitWaiter.WaitForExit(runningProcess);
                    string standardError = standardErrorTask.Result;
                    // Both outputs are logged whatever the exit code turns out to be.
                    DebugMessageLogger.LogException(SingletonHolder11812.CreateString(StringTable.ReadInternedString(139062), standardOutput));
                    DebugMessageLogger.LogException(SingletonHolder11812.CreateString(StringTable.ReadInternedString(139087), standardError));
                    // The exit code is compared with a table value, and the result is matched
                    // against a table flag to pick the failure branch, which shows the code and
                    // stderr.
                    if ((ProcessExitCodeReader.GetExitCode(runningProcess) == ResourceConstants.ReadInt32(94488)) == (ResourceConstants.ReadInt32(94492) != 0))
                    {
                        MessageBoxShower.Show(string.Format(StringTable.ReadInternedString(139110), ProcessExitCodeReader.GetExitCode(runningProcess), standardError));
                        return ResourceConstants.ReadInt32(94496) != 0;
                    }
                    return ResourceConstants.ReadInt32(94500) != 0;
                }
                finally
                {
                    // The process object is disposed on every path out of the inner block,
                    // including the early returns.
                    if (runningProcess != null) ResourceDisposeInvoker.Dispose2(runningProcess);
                }
            }
            catch (Exception ex)
            {
                // Any exception from creating, starting or reading the process ends up here as a
                // message box and a table-defined return value.
                MessageBoxShower.Show(SingletonHolder11812.CreateString(StringTable.ReadInternedString(139235), ExceptionMessageReader.GetExceptionMessage(ex)));
                return ResourceConstants.ReadInt32(94504) != 0;
            }
        }

        /// <summary>
        /// Starts the external tool with the two DXF paths and keeps reporting progress lines until
        /// it exits or the worker is cancelled.
        /// </summary>
        public static void RunExternalProcessWithArgs(string fContourDXF, string fLabelsDXF, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            string assemblyLocation = AssemblyLocationReader.GetLocation(SingletonHolder09516.GetExecutingAssembly());
            string assemblyDirectory = StateHolder99.GetDirectoryName(assemblyLocation);
            string tempPath = Path.GetTempPath();
            string toolPath = InstanceHolder0039.CombinePath(assemblyDirectory, StringTable.ReadInternedString(138014));
            ProcessStartInfo info = ProcessLaunchInfoFactory.CreateStartInfo(toolPath);
            ProcessStartInfo infoWithArgs = info;
            // The five parts are joined with no separator, so any spacing or quoting around the
            // two paths must come from the table strings.
            string[] argumentParts = new string[ResourceConstants.ReadInt32(94508)];
            argumentParts[ResourceConstants.ReadInt32(94512)] = StringTable.ReadInternedString(139332);
            argumentParts[ResourceConstants.ReadInt32(94516)] = fContourDXF;
            argumentParts[ResourceConstants.ReadInt32(94520)] = StringTable.ReadInternedString(31561);
            argumentParts[ResourceConstants.ReadInt32(94524)] = fLabelsDXF;
            argumentParts[ResourceConstants.ReadInt32(94528)] = StringTable.ReadInternedString(31558);
            ProcessArgumentsSetter.SetArguments(infoWithArgs, string.Concat(argumentParts));
            ShellExecuteFlagSetter.SetUseShellExecute(info, ResourceConstants.ReadInt32(94532) != 0);
            StdOutRedirectSetter.SetRedirectStandardOutput(info, ResourceConstants.ReadInt32(94536) != 0);
            StdErrRedirectSetter.SetRedirectStandardError(info, ResourceConstants.ReadInt32(94540) != 0);
            ProcessNoWindowSetter.SetCreateNoWindow(info, ResourceConstants.ReadInt32(94544) != 0);
            ProcessStartInfo startInfo = info;
            int argumentsLength = StringLength.GetLength(ProcessArgumentsReader.GetArguments(startInfo));
            Process process = ExternalProcessFactory.CreateProcess();
            ProcessStartInfoAssigner.SetStartInfo(process, startInfo);
            Process runningProcess = process;
            bool started = ProcessStarter.Start(runningProcess);
            int progress = default;
            // The loop tests the tool's exit state against a table flag before every read.
            while (ProcessExitChecker.HasExited(runningProcess) == (ResourceConstants.ReadInt32(94552) != 0))
            {
                // On cancellation the tool is killed, e.Cancel is set and the loop is left.
                if (WorkerCancellationChecker.IsCancellationPending(bgw))
                {
                    ProcessKiller.Kill(runningProcess);
                    BackgroundWorkCancelSetter.SetCancel(e, ResourceConstants.ReadInt32(94548) != 0);
                    break;
                }
                // Each pass reads one stdout line, so cancellation and the exit check are seen
                // only between reads.
                string outputLine = TextLineReader.ReadLine(ProcessStdoutStreamGetter.GetStandardOutput(runningProcess));
                if (IntegerTextParser.TryParse(outputLine, ref progress))
                {
                    WorkerProgressReporter.ReportProgress(bgw, progress);
                }
            }
        }

        /// <summary>
        /// Writes a dataset holding one rectangular polygon with the given bounds and returns the
        /// file path.
        /// </summary>
        public static string CreateRectangleDataSource(double minX, double minY, double maxX, double maxY)
        {
            // The file name comes from the string table, so each call targets the same path in the
            // temp folder.
            string value = InstanceHolder0039.CombinePath(Path.GetTempPath(), StringTable.ReadInternedString(139353));
            Driver driver = OgrDriverFinder.GetDriverByName(StringTable.ReadInternedString(138848));
            DataSource dataSource = OgrDataSourceCreator.CreateDataSource(driver, value, new string[ResourceConstants.ReadInt32(94556)]);
            Layer layer = OgrLayerCreator.CreateLayer(dataSource, StringTable.ReadInternedString(139386), null, (wkbGeometryType)ResourceConstants.ReadInt32(94560), new string[ResourceConstants.ReadInt32(94564)]);
            // The ring gets five points, with the last repeating the first to close it; minX 0,
            // minY 0, maxX 10, maxY 5 gives (0,0), (10,0), (10,5), (0,5), (0,0).
            Geometry ring = OgrGeometryFactory.CreateGeometry((wkbGeometryType)ResourceConstants.ReadInt32(94568));
            OgrGeometryPointAdder.AddPoint2D(ring, minX, minY);
            OgrGeometryPointAdder.AddPoint2D(ring, maxX, minY);
            OgrGeometryPointAdder.AddPoint2D(ring, maxX, maxY);
            OgrGeometryPointAdder.AddPoint2D(ring, minX, maxY);
            OgrGeometryPointAdder.AddPoint2D(ring, minX, minY);
            // The closed ring is added to this polygon, which then becomes the single feature's
            // geometry.
            Geometry polygon = OgrGeometryFactory.CreateGeometry((wkbGeometryType)ResourceConstants.ReadInt32(94572));
            int addResult = GeometryContainmentSetter.AddGeometry(polygon, ring);
            FeatureDefn featureDefn = OgrLayerDefnReader.GetLayerDefn(layer);
            Feature feature = OgrFeatureFactory.CreateFeature(featureDefn);
            int setResult = OgrFeatureGeometrySetter.SetGeometry(feature, polygon);
            OgrFeatureAdder.AddFeature(layer, feature);
            // The feature and geometries are released first; the data source is disposed last,
            // which is when OGR finishes writing the file before the path is returned.
            OgrFeatureDisposer.DisposeFeature(feature);
            OgrGeometryDisposer.DisposeGeometry(polygon);
            OgrGeometryDisposer.DisposeGeometry(ring);
            OgrLayerDisposer.DisposeLayer(layer);
            OgrDataSourceDisposer.DisposeDataSource(dataSource);
            return value;
        }
    }
}
