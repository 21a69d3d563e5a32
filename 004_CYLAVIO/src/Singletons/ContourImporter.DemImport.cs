/*
 * Warps an elevation raster to a temporary file and imports elevation data into the active
 * drawing. WarpDemToTiff runs a GDAL warp of a source file at the requested x and y resolution,
 * reports progress through a BackgroundWorker, and returns the output path, or null on failure or
 * cancellation. ImportDem reads the choices held by an ImportDEM_VM and runs up to four steps in
 * order: it may draw the view model's _tiffPoints in one of three display modes, build and draw a
 * triangulated surface from the same points, import contours, and then zoom to the combined
 * extents. Every step works against the active document's database and editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Import_VMs;
using OSGeo.GDAL;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;



namespace Singletons
{
    
    internal partial class ContourImporter
    {
        /// <summary>
        /// Every failure path returns null instead of throwing: a source that cannot be opened, a
        /// warp that yields no dataset, a cancel request, or any exception, whose message goes to
        /// the console. Callers must check the result before using it as a path.
        /// </summary>
        public static  string WarpDemToTiff(string sourcePath, double xResolution, double yResolution, BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs workArgs)
        {
            // The reporter holds the worker for two reasons. Its ReportProgress method is handed
            // to GDAL as the progress callback, and the cancel flag is read from the same worker
            // after the warp.
            ContourImporter.ConversionProgressReporter reporter = new ContourImporter.ConversionProgressReporter();
            reporter.Worker = worker;
            try
            {
                string text = System.IO.Path.GetTempPath();
                // text2 is built from the temp directory, the source file's base name and an
                // interned suffix. It is both the warp destination and the value returned on
                // success.
                string text2 = InstanceHolder0039.Invoke(text, SingletonHolder11812.CreateString(System.IO.Path.GetFileNameWithoutExtension(sourcePath), StringTable.ReadInternedString(2645)));
                // A null dataset ends the conversion before any warp options are built.
                Dataset dataset = GdalDatasetOpener.Invoke(sourcePath, (Access)ResourceConstants.ReadInt32(93792));
                if (dataset == null)
                {
                    Console.WriteLine(StringTable.ReadInternedString(2672));
                    return null;
                }
                // The warp arguments are a string array: the two resolutions go in as strings at
                // their own slots, between fixed option strings read from the string table.
                string[] array = new string[ResourceConstants.ReadInt32(93796)];
                array[ResourceConstants.ReadInt32(93800)] = StringTable.ReadInternedString(2733);
                array[ResourceConstants.ReadInt32(93804)] = StringTable.ReadInternedString(138764);
                array[ResourceConstants.ReadInt32(93808)] = StringTable.ReadInternedString(2747);
                array[ResourceConstants.ReadInt32(93812)] = DoubleBoxer.Invoke(ref xResolution);
                array[ResourceConstants.ReadInt32(93816)] = DoubleBoxer.Invoke(ref yResolution);
                array[ResourceConstants.ReadInt32(93820)] = StringTable.ReadInternedString(2754);
                array[ResourceConstants.ReadInt32(93824)] = StringTable.ReadInternedString(2759);
                string[] warpArgs = array;
                // The options object is built from this array, so changing any entry changes how
                // the warp runs.
                GDALWarpAppOptions warpOptions = GdalWarpOptionsFactory.Invoke(warpArgs);
                Gdal.GDALProgressFuncDelegate progressCallback = new Gdal.GDALProgressFuncDelegate(reporter.ReportProgress);
                // The warp takes an array of sources, and only the opened dataset is placed in it
                // here.
                Dataset[] sources = new Dataset[ResourceConstants.ReadInt32(93828)];
                sources[ResourceConstants.ReadInt32(93832)] = dataset;
                Dataset dataset2 = GdalWarpRunner.Invoke(text2, sources, warpOptions, progressCallback, null);
                if (dataset2 == null)
                {
                    Console.WriteLine(StringTable.ReadInternedString(2776));
                    return null;
                }
                // Cancellation is checked once the warp has returned. On cancel, the work args are
                // flagged from a resource value, the warped dataset is disposed, and null is
                // returned.
                if (WorkerCancellationChecker.Call(reporter.Worker))
                {
                    BackgroundWorkCancelSetter.Call(workArgs, ResourceConstants.ReadInt32(93836) != 0);
                    GdalDatasetDisposer.Call(dataset2);
                    return null;
                }
                // Both datasets are disposed before returning, so only the path at text2 leaves
                // this method.
                GdalDatasetDisposer.Call(dataset);
                GdalDatasetDisposer.Call(dataset2);
                Console.WriteLine(SingletonHolder11812.CreateString(StringTable.ReadInternedString(2833), text2));
                return text2;
            }
            catch (Exception ex)
            {
                Console.WriteLine(SingletonHolder11812.CreateString(StringTable.ReadInternedString(2888), ExceptionMessageReader.GetExceptionMessage(ex)));
            }
            return null;
        }

        /// <summary>
        /// Each step is gated by its own view model check, so any subset of the steps may run.
        /// extents3d collects the extents that each step contributes.
        /// </summary>
        public static void ImportDem(ImportDEM_VM importVm)
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            // Only the display branches below assign this before the merges at the end.
            Extents3d extents3d = default(Extents3d);
            if (DemPlaceRasterReader.Call(importVm))
            {
                ElevationLegend elevationLegend = DefaultElevationLegendFactory.Invoke();
                string text = SingletonHolder08617.Call(SingletonHolder10820.Call(importVm));
                string rasterPath = NamedLayerEnsurer.Invoke(database, SingletonHolder08617.Call(SingletonHolder10820.Call(importVm)), ResourceConstants.ReadInt32(93840) != 0, ResourceConstants.ReadInt32(93844) != 0);
                // The three display modes are tested in order against the same settings object,
                // and at most one runs. If none matches, extents3d keeps its default value for the
                // editor zoom.
                if (SingletonHolder10321.Call(SingletonHolder10820.Call(importVm)))
                {
                    extents3d = SingletonHolder0202.Invoke(importVm._tiffPoints, SingletonHolder08617.Call(SingletonHolder10820.Call(importVm)), InstanceHolder08112.Call(SingletonHolder10820.Call(importVm)));
                }
                else if (SingletonHolder086.Call(SingletonHolder10820.Call(importVm)))
                {
                    extents3d = InstanceHolder0872.Invoke(importVm._tiffPoints, SingletonHolder08617.Call(SingletonHolder10820.Call(importVm)), InstanceHolder08112.Call(SingletonHolder10820.Call(importVm)), InstanceHolder00314.Call(SingletonHolder10820.Call(importVm)), SingletonHolder10820.Call(importVm).selColorRamp);
                }
                else if (SingletonHolder03214.Call(SingletonHolder10820.Call(importVm)))
                {
                    extents3d = Valley3.Invoke(importVm._tiffPoints, SingletonHolder08617.Call(SingletonHolder10820.Call(importVm)), InstanceHolder08112.Call(SingletonHolder10820.Call(importVm)));
                }
                EditorExtentsZoomer.Invoke(editor, extents3d);
            }
            // The surface step needs both more points than a resource threshold and the
            // triangulation option.
            if (CollectionCounts.Call(importVm._tiffPoints) > ResourceConstants.ReadInt32(93848))
            {
                if (DemTriangulationOptionReader.Call(importVm))
                {
                    // Xdata on the drawn faces starts with this application name, and an
                    // application must be registered in the database before its xdata is used.
                    // That is why this call comes before any buffer is filled.
                    RegAppEnsurer.Invoke(CYLAVIO.Settings.XdataApps.xDataTinApp);
                    ObjectIdCollection objectIdCollection = ObjectIdCollectionFactory.Invoke();
                    double num = InstanceHolder133.Call(importVm);
                    // Triangles are built from the points using num and the minimum and maximum
                    // edge lengths read from the view model.
                    List<TriFace> list = SingletonHolder0539.Invoke(importVm._tiffPoints, num, DemImportMinEdgeLengthGetter.Call(importVm), DemMaxEdgeLengthReader.Call(importVm));
                    ElevationLegend elevationLegend2 = DefaultElevationLegendFactory.Invoke();
                    string text2 = TinSettingsVmNameReader.Call(SingletonHolder372.Call(importVm));
                    // The layer named by the TIN settings is ensured before drawing, so whichever
                    // style branch runs can draw onto it.
                    NamedLayerEnsurer.Invoke(database, TinSettingsVmNameReader.Call(SingletonHolder372.Call(importVm)), ResourceConstants.ReadInt32(93852) != 0, ResourceConstants.ReadInt32(93856) != 0);
                    // Every style writes the same first four xdata entries: app name, settings
                    // name, minZ and maxZ. Each then adds one style-specific last entry and calls
                    // its own drawer.
                    if (TinPlainStyleChecker.Call(SingletonHolder372.Call(importVm)))
                    {
                        int value = ResourceConstants.ReadInt32(93860);
                        ResultBuffer resultBuffer = ResultBufferFactory.Invoke();
                        ResultBufferValueAdder.Call(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(93864), CYLAVIO.Settings.XdataApps.xDataTinApp));
                        ResultBufferValueAdder.Call(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(93868), TinSettingsNameReader.Call(SingletonHolder372.Call(importVm))));
                        ResultBufferValueAdder.Call(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(93872), DoubleBoxer.Invoke(ref importVm.minZ)));
                        ResultBufferValueAdder.Call(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(93876), DoubleBoxer.Invoke(ref importVm.maxZ)));
                        ResultBufferValueAdder.Call(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(93880), IntegerToStringConverter.Invoke(ref value)));
                        ResultBuffer resultBuffer2 = resultBuffer;
                        objectIdCollection = TinFaceSingleClassDrawer.Invoke(list, TinSettingsVmNameReader.Call(SingletonHolder372.Call(importVm)), resultBuffer2);
                    }
                    else if (TinColorRampStyleReader.Call(SingletonHolder372.Call(importVm)))
                    {
                        // For a colour ramp, the last entry joins the class count and the ramp
                        // index with an interned separator. For example, 5 classes and ramp 2 give
                        // "5", then the separator, then "2".
                        int num2 = TinColourClassCountGetter.Call(SingletonHolder372.Call(importVm));
                        ResultBuffer resultBuffer3 = ResultBufferFactory.Invoke();
                        ResultBufferValueAdder.Call(resultBuffer3, new TypedValue(ResourceConstants.ReadInt32(93884), CYLAVIO.Settings.XdataApps.xDataTinApp));
                        ResultBufferValueAdder.Call(resultBuffer3, new TypedValue(ResourceConstants.ReadInt32(93888), TinSettingsNameReader.Call(SingletonHolder372.Call(importVm))));
                        ResultBufferValueAdder.Call(resultBuffer3, new TypedValue(ResourceConstants.ReadInt32(93892), DoubleBoxer.Invoke(ref importVm.minZ)));
                        ResultBufferValueAdder.Call(resultBuffer3, new TypedValue(ResourceConstants.ReadInt32(93896), DoubleBoxer.Invoke(ref importVm.maxZ)));
                        ResultBuffer resultBuffer4 = resultBuffer3;
                        int num3 = ResourceConstants.ReadInt32(93900);
                        string text3 = IntegerToStringConverter.Invoke(ref num2);
                        string value2 = StringTable.ReadInternedString(29358);
                        ResultBuffer resultBuffer6;
                        int num4 = TinColorRampIndexReader.Call(SingletonHolder372.Call(importVm));
                        ResultBufferValueAdder.Call(resultBuffer4, new TypedValue(num3, string.Concat(text3, value2, IntegerToStringConverter.Invoke(ref num4))));
                        resultBuffer6 = resultBuffer3;
                        // The colour ramp style also ensures the legend layer, using flag and
                        // colour values taken from resources.
                        DatabaseLayerAdder.Invoke(database, CYLAVIO.Settings.Layers.LYR_GEOTIFF_LEGEND, ResourceConstants.ReadInt32(93904) != 0, (short)ResourceConstants.ReadInt32(93908));
                        objectIdCollection = TinFaceColorRampDrawer.Invoke(list, TinSettingsVmNameReader.Call(SingletonHolder372.Call(importVm)), SingletonHolder372.Call(importVm).selColorRamp, resultBuffer6, ResourceConstants.ReadInt32(93912) != 0, TinColourClassCountGetter.Call(SingletonHolder372.Call(importVm)));
                    }
                    else if (TinElevationStyleChecker.Call(SingletonHolder372.Call(importVm)))
                    {
                        int value3 = ResourceConstants.ReadInt32(93916);
                        ResultBuffer resultBuffer7 = ResultBufferFactory.Invoke();
                        ResultBufferValueAdder.Call(resultBuffer7, new TypedValue(ResourceConstants.ReadInt32(93920), CYLAVIO.Settings.XdataApps.xDataTinApp));
                        ResultBufferValueAdder.Call(resultBuffer7, new TypedValue(ResourceConstants.ReadInt32(93924), TinSettingsNameReader.Call(SingletonHolder372.Call(importVm))));
                        ResultBufferValueAdder.Call(resultBuffer7, new TypedValue(ResourceConstants.ReadInt32(93928), DoubleBoxer.Invoke(ref importVm.minZ)));
                        ResultBufferValueAdder.Call(resultBuffer7, new TypedValue(ResourceConstants.ReadInt32(93932), DoubleBoxer.Invoke(ref importVm.maxZ)));
                        // The elevation style's last entry is a resource integer written as a
                        // string, followed by an interned suffix. Its drawer also receives minZ
                        // and maxZ directly.
                        ResultBufferValueAdder.Call(resultBuffer7, new TypedValue(ResourceConstants.ReadInt32(93936), SingletonHolder11812.CreateString(IntegerToStringConverter.Invoke(ref value3), StringTable.ReadInternedString(138775))));
                        ResultBuffer resultBuffer8 = resultBuffer7;
                        objectIdCollection = TinGradientFaceDrawer.Invoke(list, TinSettingsVmNameReader.Call(SingletonHolder372.Call(importVm)), importVm.minZ, importVm.maxZ, resultBuffer8);
                    }
                    // This call runs once per surface build, after the style branch, even when no
                    // style check matched.
                    StaticHolder0312.Call(CYLAVIO.EntryPoint.tmVM, document);
                }
            }
            // The contour import is gated separately, so it may run even when neither the display
            // step nor the surface step did.
            if (ContourOptionCheck.Call(importVm))
            {
                ImportContours(importVm);
            }
            // Two more extents from the view model are merged into the running extents. After
            // that, a single final zoom uses a factor read from resources.
            ExtentsMerger.Invoke(ref extents3d, InstanceHolder11011.Call(importVm));
            ExtentsMerger.Invoke(ref extents3d, DemSurfaceExtentsReader.Call(importVm));
            ExtentsZoomer.Invoke(extents3d, ResourceConstants.ReadDouble(93940));
        }
    }
}
