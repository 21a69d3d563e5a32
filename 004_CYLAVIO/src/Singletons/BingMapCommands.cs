/*
 * Provides map-imagery and KMZ commands for the active drawing, converting its planar coordinates
 * to latitude and longitude through the projection read from the document. ShowBingMap,
 * ExportPolylineCoordinates and ModifyGrid first check stored drawing data (an Xrecord) and, in
 * two of them, a license key. They then prompt for a polyline or a window and pass its extents
 * onward. ShowBingMap and ExportPolylineCoordinates run their network call in a background task
 * and block until it finishes. ModifyGrid zooms to the picked window, captures a preview image
 * into a temp file and hands it to ExportKmz. StatusMessage is static state that several commands
 * overwrite with the stored key.
 */
#pragma warning disable IDE0060, CA1416, CS1591
using LanlaZa.EditorInput;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Point = Teigha.Geometry.Point3d;
using Document = LanlaZa.ApplicationServices.Document;
using Point3d = Teigha.Geometry.Point3d;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace Singletons
{
    /// <summary>
    /// Static command holder with no instance state; the two public fields are shared by every call
    /// made in the process.
    /// </summary>
    internal class BingMapCommands
    {
        /// <summary>
        /// Written by ShowBingMap (first a table string, then the key) and by
        /// ExportPolylineCoordinates (the key), and never reset, so it keeps whatever the last
        /// command put there.
        /// </summary>
        public static string StatusMessage = "";
        /// <summary>
        /// Set to the chosen save path just before ShowBingMap opens its view dialog; nothing in
        /// this class reads it back.
        /// </summary>
        public static string LastImagePath = "";

        /// <summary>
        /// Runs as a chain of guards, each of which ends the command early: license key, stored
        /// Xrecord, key validation, then the polyline pick. Only then does it ask for an output
        /// path and open the view over the polyline's extents.
        /// </summary>
        public static void ShowBingMap()
        { 
            // Document, editor and database all come from the application's current document, so
            // every prompt and message goes to that drawing's editor.
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Editor editor = SingletonHolder1052.GetEditor(document);
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            // This text is held only until the key replaces it a few lines below; anything reading
            // StatusMessage in between sees this value.
            StatusMessage = StringTable.ReadInternedString(178821);
            // The emptiness test is turned into 1 or 0 and compared with a stored integer; on a
            // match the editor gets a message and the command stops before touching the drawing.
            if ((SingletonHolder07814.IsEmpty(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(209452))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }
                // The Xrecord is looked up by two table strings; when the reader returns null an
                // error is reported, RasterImportCommands.RunAcsCommand runs, and the command
                // ends.
                ResultBuffer resultBuffer = DocumentXrecordReader.ReadXRecord(document, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
                if (ResultBufferIdentityComparer.AreSame(resultBuffer, null))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
                    RasterImportCommands.RunAcsCommand();
                    return;
                }

                // The projection is read here but used only at the end, when the view is built
                // from the polyline's corners.
                var projection = DocumentProjectionReader.GetProjection(document);
                // StatusMessage holds the map key, which the validation lambda below and the map
                // requests read from it.
                StatusMessage = BingMapsKeyReader.GetBingKey();
                // Starting value only; the validation task overwrites it, and the blocking wait
                // below guarantees that assignment happens before the check on the next statement.
                bool isLoaded = ResourceConstants.ReadInt32(209456) != 0;
                // Runs the asynchronous key check on a background task, attaches an empty
                // continuation, and waits on it, so the command thread blocks until the validator
                // has answered.
                BlockingTaskWaiter.Wait(TaskContinuationAttacher.ContinueWith(BackgroundTaskRunner.Run(async () =>
                    {
                        isLoaded = await BingKeyValidator.ValidateKeyAsync(StatusMessage);
                    }), t =>
                    {
                    }));
                // The result is compared as 1 or 0 with a stored integer; a match reports an error
                // and skips the whole pick-and-view branch.
                if ((isLoaded ? 1 : 0) == ResourceConstants.ReadInt32(209460))
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(178951)));
               
                    else
                    {
                        // The prompt and its reject message share the same table prefix as the
                        // license message; the reject text is shown when the user picks an entity
                        // the class filter refuses.
                        PromptEntityOptions optionsPe = EntityPromptOptionsFactory.Create(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(126566))));
                        PromptMessageSetter.SetRejectMessage(optionsPe, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(36538))));

                    // Restrict input to polyline objects.
                    AllowedEntityClassAdder.AddAllowedClass(optionsPe, typeof(Polyline), ResourceConstants.ReadInt32(209464) != 0);


            // The status is compared with one stored integer, that comparison with another as 1 or
            // 0; a match ends the command, so a cancelled pick leaves the drawing untouched.
            PromptEntityResult entityResult = EditorEntityPrompter.GetEntity(editor, optionsPe);
                    
                    // Ensure a polyline was selected.
                    if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(209468) ? 1 : 0) == ResourceConstants.ReadInt32(209472)) return;

                    // Get the polyline.
                    Polyline polyObj = EmptyPolylineFactory.CreatePolyline();
                    // The id refers to the entity in the database; the geometry is read from a
                    // clone taken inside the transaction below.
                    ObjectId selId = PickedEntityIdGetter.GetObjectId(entityResult);
                    Extents3d extents = default(Extents3d);
                    // The direct cast would throw InvalidCastException for a non-polyline, which
                    // the class filter above prevents; the clone stays usable after the
                    // transaction is disposed.
                    using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
                    {
                        Polyline pline = (Polyline) TransactionObjectOpener.GetObject(transaction, selId, (OpenMode)ResourceConstants.ReadInt32(209476));
                        polyObj = DbObjectCloner.Clone(pline) as Polyline;
                        TransactionCommitter.Commit(transaction);
                    }

                    // Extents are taken from the clone. Only X and Y feed projXY, so Z is dropped:
                    // a polyline from (100,200) to (300,50) gives minPt (100,50) and maxPt
                    // (300,200).
                    extents = EntityExtentsReader.GetGeometricExtents(polyObj);
                    Point minPoint = ExtentsMinPointReader.GetMinPoint(ref extents);
                    Point maxPoint = ExtentsMaxPointReader.GetMaxPoint(ref extents);

                    CYLAVIO.Models.Geodetic.projXY minPt = ProjXyFactory.Create(Point3dPlanarCoordinateReader.GetX(ref minPoint), Point3dYReader.GetY(ref minPoint));
                    CYLAVIO.Models.Geodetic.projXY maxPt = ProjXyFactory.Create(Point3dPlanarCoordinateReader.GetX(ref maxPoint), Point3dYReader.GetY(ref maxPoint));
                    Point2dCollection vertices = PolylinePoint2dCollector.GetVertices(polyObj);
                    
                    #region New Dialog - Select Template Type
                    // An empty string means no file was chosen, and then nothing further happens.
                    string skk = SaveFilePathPrompter.SelectFile(StringTable.ReadInternedString(178982), SlotHolder076.FormatValue(StringTable.ReadInternedString(178989)));
                    if (StringDifferenceChecker.AreNotEqual(skk, ""))
                    {
                        // The in-use test is compared as 1 or 0 with a stored integer; on a match
                        // the path is remembered and the view opens, otherwise an error is
                        // reported.
                        if ((ImageFileInUseChecker.IsImageFileInUse(document, skk) ? 1 : 0) == ResourceConstants.ReadInt32(209480))
                        {
                            LastImagePath = skk;
                            // The view gets both projected corners, the projection, the raw
                            // extents and the path; the dialog's result is not inspected here.
                            CYLAVIO.Views.Bing_Views.Bing_View layerIm = BingViewFactory.CreateView(minPt, maxPt, projection, extents, skk);
                            bool? imOk = WindowDialogPresenter.ShowDialog(layerIm);
                        }
                        else
                        {
                            SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(179008)));
                        }
                    }
                    #endregion                    
            }
        }        
        /// <summary>
        /// Loads the currently stored key and opens the key dialog pre-filled with it; any saving
        /// is up to the dialog.
        /// </summary>
        public static void PromptBingKey()
        {
            Document MyDoc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(MyDoc);
            Editor ed = SingletonHolder1052.GetEditor(MyDoc);

            string bingKey = BingMapsKeyReader.GetBingKey();
            CYLAVIO.Views.Bing_Views.BingKey_View window = BingKeyViewFactory.CreateKeyView(bingKey);
            bool? imOk = WindowDialogPresenter.ShowDialog(window);
        }

        /// <summary>
        /// Builds a sibling path for a path from the table. Path.GetFileNameWithoutExtension drops
        /// the extension, so for "tile.png" the stem is "tile" before the table suffix is appended;
        /// the directory part is then joined with that name.
        /// </summary>
        public static void BuildSourceUrl()
        {
            string Folder = StringTable.ReadInternedString(179047);
            string SaveFile = InstanceHolder0039.Combine(StateHolder99.GetDirectoryName(Folder), SingletonHolder11812.CreateString(Path.GetFileNameWithoutExtension(Folder), StringTable.ReadInternedString(123977)));
        }

        /// <summary>
        /// Samples a picked polyline, converts the samples to latitude and longitude, fetches one
        /// height per point, and prints each height to the editor. Unlike ShowBingMap, there is no
        /// license check, and a missing Xrecord only reports an error.
        /// </summary>
        public static void ExportPolylineCoordinates()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);

            StatusMessage = BingMapsKeyReader.GetBingKey();
            ResultBuffer resultBuffer = DocumentXrecordReader.ReadXRecord(document, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
            if (ResultBufferIdentityComparer.AreSame(resultBuffer, null))
            {
                SlotHolder046.ReportError(StringTable.ReadInternedString(179106));
                return;
            }
         
            // The projection and its unit are both passed to the lat/lon conversion, so samples in
            // drawing units are scaled by the unit before projection.
            var (projection, unitLANNODEX) = DocumentProjectionReader.GetProjection(document);
            ObjectId id = PolylinePickPrompter.SelectEntity(StringTable.ReadInternedString(179189));
            // A null ObjectId means nothing usable was picked, so the command ends quietly.
            if (ObjectIdEqualityChecker.AreEqual(id, NullObjectIdFactory.GetNull())) return;
            // `as` yields null when the opened object is not a Polyline, and that null goes
            // straight into the sampler.
            Polyline polyline = DbObjectReadOpener.OpenObject(id) as Polyline;
            // Points are sampled along the polyline at a stored interval rather than taken only at
            // its vertices.
            List<CYLAVIO.Models.Geodetic.projXY> polyPts = PolylineIntervalSampler.GetVertices(polyline, ResourceConstants.ReadDouble(209484));
            List<CYLAVIO.Models.Geodetic.LatLon> polyPtsGeo = BlockExporter.ToLatLonList(polyPts, projection, unitLANNODEX);
            List<double> retLodsMaxLode = DoubleValueListCreator.CreateList();
            // Starts as an empty list and is replaced by the fetch result; the wait blocks until
            // that assignment is done.
            BlockingTaskWaiter.Wait(TaskContinuationAttacher.ContinueWith(BackgroundTaskRunner.Run(async () =>
            {
                retLodsMaxLode = await BingElevationFetcher.GetHeightsAsync(polyPtsGeo);
            }), t =>
            {
            }));

            // A null or empty result prints nothing.
            if (retLodsMaxLode != null && retLodsMaxLode.Count > 0)
            {
                    foreach (var line in retLodsMaxLode)
                    {
                        // Each height goes into its own argument array at a stored index and is
                        // formatted by the same table format string, one message per height.
                        object[] args = new object[ResourceConstants.ReadInt32(209492)];
                        args[ResourceConstants.ReadInt32(209496)] = line;
                        EditorMessageWriter.WriteMessage(editor, StringTable.ReadInternedString(129480), args);
                    }
            }
        }

        /// <summary>
        /// Asks for a file name, loads the bitmap at that path, crops a fixed rectangle from it,
        /// and saves the crop to a fixed path from the table; the chosen file itself is only read.
        /// </summary>
        public static void SaveScreenshot()
        {            
            string skk = SaveFileNamePrompter.PromptFileName(StringTable.ReadInternedString(179222), SlotHolder076.FormatValue(StringTable.ReadInternedString(178989)));
            Rectangle croprectangle = default;
            if (StringDifferenceChecker.AreNotEqual(skk, ""))
            {
                // The crop rectangle comes entirely from four stored integers, so it does not
                // depend on the loaded image's size.
                RectangleInitializer.Initialize(ref croprectangle,
                        ResourceConstants.ReadInt32(209500), ResourceConstants.ReadInt32(209504), ResourceConstants.ReadInt32(209508), ResourceConstants.ReadInt32(209512));


                // The source bitmap keeps the file open until disposed, so it is disposed once the
                // crop is saved.
                Bitmap sourceImage = BitmapFileLoader.LoadBitmap(skk);
                Bitmap croppedImage = BingImageCropper.Crop(sourceImage, croprectangle);

                // The crop is written to a table path, not to the chosen file.
                BitmapFileSaver.Save(croppedImage, StringTable.ReadInternedString(179229));                
                sourceImage.Dispose();
            }
        }

        /// <summary>
        /// Returns a value computed from a stored factor times the cosine of the scale parameter
        /// (multiplied and divided by stored constants), divided by a stored base raised to the dpi
        /// parameter. Each step of dpi divides the result by that base once more. The width and
        /// height products stay local and are not returned.
        /// </summary>
        public static double CalculateScale(int dpi, double scale)
        {
            double tileSize = scale;
            double resolution = ResourceConstants.ReadDouble(209516) * Math.Cos(tileSize * ResourceConstants.ReadDouble(209524) / ResourceConstants.ReadDouble(209532)) / Math.Pow(ResourceConstants.ReadDouble(209540), dpi);

            int w = ResourceConstants.ReadInt32(209548);
            int h = ResourceConstants.ReadInt32(209552);
            double scaleLANNODEX = w * resolution;
            double scLANNODEX = h * resolution;

            return resolution;
        }

        /// <summary>
        /// Writes six lines with one format string, in the order hox, e, b, -hoy, a, d. Here e and
        /// b are stored constants and hoy is negated, so hoy = 2.5 writes -2.5 on the fourth line.
        /// The using block disposes the writer, which flushes the file.
        /// </summary>
        public static void WriteWorldFile(string filepath, double hox, double hoy, double a, double d)
        {
            double e = ResourceConstants.ReadDouble(209556);
            double b = ResourceConstants.ReadDouble(209564);

            using (StreamWriter writer = PathStreamWriterFactory.CreateWriter(filepath))
            {
                string format = StringTable.ReadInternedString(179306);
                StreamLineWriter.WriteLine(writer, string.Format(format, hox));
                StreamLineWriter.WriteLine(writer, string.Format(format, e));
                StreamLineWriter.WriteLine(writer, string.Format(format, b));
                StreamLineWriter.WriteLine(writer, string.Format(format, -hoy));
                StreamLineWriter.WriteLine(writer, string.Format(format, a));
                StreamLineWriter.WriteLine(writer, string.Format(format, d));
            }
            
        }

        /// <summary>
        /// Command entry point: after the license and Xrecord guards, it takes a two-corner window,
        /// zooms to it, and exports a preview of that view as a KMZ ground overlay.
        /// </summary>
        [CommandMethod("CYLAVIO", "CPKMZ_SP", null, CommandFlags.UsePickSet, null, "https://help.example/cylavio/docs/spcadhelp/coordinate-systems/cpkmz/", "Modify Grid")]
        public static void ModifyGrid()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            // Without an active document the command does nothing at all.
            if (!ObjectReferenceComparer.AreEqual(document, null))
            {
                Editor editor = SingletonHolder1052.GetEditor(document);

                if ((SingletonHolder07814.IsEmpty(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(209572))
                {
                    Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                }
                else
                {
                    ResultBuffer resultBuffer = DocumentXrecordReader.ReadXRecord(document, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
                    if (ResultBufferIdentityComparer.AreSame(resultBuffer, null))
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
                    }
                    else
                    {
                        // First corner; the status test ends the command on the same 1-or-0
                        // comparison pattern used in ShowBingMap.
                        PromptPointResult complexPointInputResult = EditorPointRequester.GetPoint(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(179319))));
                        if (((int)PromptResultStatusReader.GetDoubleStatus(complexPointInputResult) == ResourceConstants.ReadInt32(209576) ? 1 : 0) == ResourceConstants.ReadInt32(209580)) return;

                        // The corner prompt is anchored at the first point, so the second pick
                        // drags a rectangle from it.
                        PromptCornerOptions cornerOptions = PromptCornerOptionsFactory.CreateCornerOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(179332))), PromptPointValueGetter.GetValue(complexPointInputResult));
                        PromptPointResult compMID = EditorCornerPrompter.GetCorner(editor, cornerOptions);
                        if (((int)PromptResultStatusReader.GetDoubleStatus(compMID) == ResourceConstants.ReadInt32(209584) ? 1 : 0) == ResourceConstants.ReadInt32(209588)) return;

                        Point ptF = PromptPointValueGetter.GetValue(complexPointInputResult);
                        Point ptT = PromptPointValueGetter.GetValue(compMID);
        
                        // Min and max are taken per axis, so pick order does not matter: (50,80)
                        // and (10,120) give extents from (10,80) to (50,120), with Z set from
                        // stored doubles.
                        Extents3d ex = default; Extents3dInitializer.Initialize(ref ex, new Point(SmallerValuePicker.Min(Point3dPlanarCoordinateReader.GetX(ref ptF), Point3dPlanarCoordinateReader.GetX(ref ptT)), 
                            SmallerValuePicker.Min(Point3dYReader.GetY(ref ptF), Point3dYReader.GetY(ref ptT)), ResourceConstants.ReadDouble(209592)),
                                    new Point(DoubleMaximumPicker.Max(Point3dPlanarCoordinateReader.GetX(ref ptF), Point3dPlanarCoordinateReader.GetX(ref ptT)), 
                                    DoubleMaximumPicker.Max(Point3dYReader.GetY(ref ptF), Point3dYReader.GetY(ref ptT)), ResourceConstants.ReadDouble(209600)));
                        // The zoom must happen before the capture, because the preview image is
                        // taken of the current view.
                        ZoomToExtents(ex);

                        var (projection, unit) = DocumentProjectionReader.GetProjection(document);

                        // An empty path returns before the temp image or the KMZ is written.
                        string skk = SaveFilePathPrompter.SelectFile(StringTable.ReadInternedString(179345), StringTable.ReadInternedString(136326));

                        if (TextEqualityTester.AreEqual(skk, "")) return;
                        
                        // The zoomed view is captured at the page size into a temp file, which is
                        // packed with the window's corners, turned to latitude and longitude, as
                        // the KMZ's ground overlay.
                        string tempPath = InstanceHolder0039.Combine(Path.GetTempPath(), StringTable.ReadInternedString(179352));

                        // The layout's page size sets the pixel size; the uint cast drops any
                        // fraction, so a width of 1100.6 captures 1100 pixels.
                        System.Windows.Size MyPageSize = LayoutPaperSizeReader.GetPageSize(CurrentLayoutGetter.GetCurrentLayout(document));
                        // The bitmap is disposed as soon as the PNG is in the temp file, leaving
                        // only the file for ExportKmz to read.
                        using (Bitmap view = document.CapturePreviewImage((uint)MyPageSize.Width, (uint)MyPageSize.Height))
                            view.Save(tempPath, System.Drawing.Imaging.ImageFormat.Png);
                        // Index 0 of corners comes from the minimum corner, index 1 from the
                        // maximum corner.
                        List<CYLAVIO.Models.Geodetic.LatLon> corners = BlockExporter.ToLatLonList(new List<CYLAVIO.Models.Geodetic.projXY> { ProjXyFactory.Create(ex.MinPoint.X, ex.MinPoint.Y), ProjXyFactory.Create(ex.MaxPoint.X, ex.MaxPoint.Y) }, projection, unit);
                        // The maximum corner's longitude and latitude and the minimum corner's
                        // latitude and longitude go to ExportKmz in its parameter order; the temp
                        // image path goes in the parameter named kmlFilePath.
                        ExportKmz(skk, tempPath, corners[1].lon, corners[0].lat, corners[1].lat, corners[0].lon);
                    }
                }
            }
        }

        /// <summary>
        /// Centres the current view on the extents and sizes it to their span. Both centre
        /// coordinates are the sum of min and max divided by a stored double; the value held in
        /// viewWidth is the centre's X. Extents from (10,80) to (50,120) set a height of 40 and a
        /// width of 40.
        /// </summary>
        private static void ZoomToExtents(Extents3d extents)
        {
            Editor editor = SingletonHolder1052.GetEditor(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));
            ViewTableRecord viewTableRecord = ViewTableRecordFactory.CreateViewTableRecord();
            Point point = ExtentsMinPointReader.GetMinPoint(ref extents);
            double x = Point3dPlanarCoordinateReader.GetX(ref point);
            point = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double viewWidth = (x + Point3dPlanarCoordinateReader.GetX(ref point)) / ResourceConstants.ReadDouble(209608);
            point = ExtentsMinPointReader.GetMinPoint(ref extents);
            double y = Point3dYReader.GetY(ref point);
            point = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            ViewCenterPointSetter.SetCenterPoint(viewTableRecord, new Point2d(viewWidth, (y + Point3dYReader.GetY(ref point)) / ResourceConstants.ReadDouble(209616)));
            ViewTableRecord viewTableRecord3 = viewTableRecord;
            point = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double val = Point3dYReader.GetY(ref point);
            point = ExtentsMinPointReader.GetMinPoint(ref extents);
            ViewRecordHeightSetter.SetHeight(viewTableRecord3, val - Point3dYReader.GetY(ref point));
            ViewTableRecord viewTableRecord4 = viewTableRecord;
            point = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double val2 = Point3dPlanarCoordinateReader.GetX(ref point);
            point = ExtentsMinPointReader.GetMinPoint(ref extents);
            ViewRecordWidthSetter.SetWidth(viewTableRecord4, val2 - Point3dPlanarCoordinateReader.GetX(ref point));
            // Direction and target come from helpers, so the view is set from them rather than
            // kept from the previous view.
            ViewDirectionSetter.SetDirection(viewTableRecord, ZAxisVectorGetter.GetDirection());
            ViewRecordTargetSetter.SetTarget(viewTableRecord, OriginMappingAndClockFactory.GetTarget());
            ViewTableRecord pViewTableRecord = viewTableRecord;
            EditorCurrentViewSetter.SetCurrentView(editor, pViewTableRecord);
        }

        /// <summary>
        /// Copies a bitmap pixel by pixel into a new one of the same size, with a pixel format from
        /// a stored integer. Pixels whose ARGB integer equals the given color's, alpha included,
        /// become transparent. Start and step of both loops are stored integers.
        /// </summary>
        private static Bitmap ReplaceColorWithTransparent(Bitmap myImage, Color color)
        {
            Bitmap myImageTransparent = PixelFormatBitmapFactory.CreateBitmap(ImageWidthGetter.GetWidth(myImage), BitmapHeightReader.GetHeight(myImage), (System.Drawing.Imaging.PixelFormat)ResourceConstants.ReadInt32(209624));

            for (int y = ResourceConstants.ReadInt32(209628); y < BitmapHeightReader.GetHeight(myImage); y += ResourceConstants.ReadInt32(209640))
            {
                for (int x = ResourceConstants.ReadInt32(209632); x < ImageWidthGetter.GetWidth(myImage); x += ResourceConstants.ReadInt32(209636))
                {
                    Color currentPixel = BitmapPixelReader.GetPixel(myImage, x, y);
                    if (DrawingColorArgbConverter.ToArgb(ref currentPixel) == DrawingColorArgbConverter.ToArgb(ref color))
                        BitmapPixelSetter.SetPixel(myImageTransparent, x, y, TransparentColorGetter.GetTransparent());
                    else
                        BitmapPixelSetter.SetPixel(myImageTransparent, x, y, currentPixel);
                }
            }

            return myImageTransparent;
        }

        /// <summary>
        /// Returns WhiteDefaultColorGetter's color whatever the bitmap holds; the fetched document
        /// does not affect the result.
        /// </summary>
        private static Color GetBackgroundColor(Bitmap bmp)
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            return WhiteDefaultColorGetter.GetDefaultColor();
        }

        /// <summary>
        /// Tallies each sampled pixel color in a dictionary and returns the key with the largest
        /// count. If the loops sample no pixel, the dictionary is empty and First throws
        /// InvalidOperationException.
        /// </summary>
        private static Color GetMostCommonColor(Bitmap bmp)
        {
            Dictionary<Color, int> colorCounts = ColorCountDictionaryFactory.CreateDictionary();

            for (int y = ResourceConstants.ReadInt32(209644); y < BitmapHeightReader.GetHeight(bmp); y += ResourceConstants.ReadInt32(209664))
            {
                for (int x = ResourceConstants.ReadInt32(209648); x < ImageWidthGetter.GetWidth(bmp); x += ResourceConstants.ReadInt32(209660))
                {
                    Color pixelColor = BitmapPixelReader.GetPixel(bmp, x, y);
                    // A color already seen is increased by a stored step; a new color starts at a
                    // stored initial count.
                    if (ColorTallyKeyChecker.ContainsKey(colorCounts, pixelColor))
                        ColorTallySetter.SetItem(colorCounts, pixelColor, ColorCountDictionaryReader.GetItem(colorCounts, pixelColor) + ResourceConstants.ReadInt32(209652));
                    else
                        ColorTallySetter.SetItem(colorCounts, pixelColor, ResourceConstants.ReadInt32(209656));
                }
            }

            KeyValuePair<Color, int> mostCommonColor = colorCounts.OrderByDescending(pair => ColorTallyValueReader.GetValue(ref pair)).First();

            return ColorTallyKeyReader.GetKey(ref mostCommonColor);
        }

        /// <summary>
        /// Builds the XML tree inner-first: the box is filled, placed in the overlay slot, the
        /// overlay in the document slot, and the document under the root. The file at kmlFilePath
        /// is then packed as a second entry. The overlay's reference child and the image entry use
        /// the same table string, so the overlay points at the packed image.
        /// </summary>
        public static void ExportKmz(string kmzFilePath, string kmlFilePath, double rightBottomLongitude, double rightBottomLatitude, double latituda, double longituda)
        {
            XNamespace kmlnamespace = XmlNamespaceFactory.GetNamespace(StringTable.ReadInternedString(166541));
            XName kml = XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166534));
            XName docname = XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166671));
            // Slot positions and array sizes are stored integers; the name slot is filled now and
            // the overlay slot only after the overlay is complete.
            object[] docName = new object[ResourceConstants.ReadInt32(209668)];
            docName[ResourceConstants.ReadInt32(209672)] = XElementFactory.CreateElement(XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(26286)), StringTable.ReadInternedString(179397));
            int overlayIndex = ResourceConstants.ReadInt32(209676);
            XName groundoverlay = XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166766));
            object[] groundOverlay = new object[ResourceConstants.ReadInt32(209680)];
            groundOverlay[ResourceConstants.ReadInt32(209684)] = XElementFactory.CreateElement(XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(26286)), StringTable.ReadInternedString(179422));
            groundOverlay[ResourceConstants.ReadInt32(209688)] = XElementFactory.CreateElement(XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166845)), XElementFactory.CreateElement(XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(26505)), StringTable.ReadInternedString(179455)));
            int boxIndex = ResourceConstants.ReadInt32(209692);
            XName latLonBox = XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166854));
            object[] latLonbox = new object[ResourceConstants.ReadInt32(209696)];
            // Box children are added in this order: maximum-corner latitude, maximum-corner
            // longitude, minimum-corner longitude, minimum-corner latitude, as passed by
            // ModifyGrid.
            latLonbox[ResourceConstants.ReadInt32(209700)] = XElementFactory.CreateElement(XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166726)), latituda);
            latLonbox[ResourceConstants.ReadInt32(209704)] = XElementFactory.CreateElement(XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166737)), rightBottomLongitude);
            latLonbox[ResourceConstants.ReadInt32(209708)] = XElementFactory.CreateElement(XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166748)), longituda);
            latLonbox[ResourceConstants.ReadInt32(209712)] = XElementFactory.CreateElement(XmlQualifiedNameBuilder.GetName(kmlnamespace, StringTable.ReadInternedString(166757)), rightBottomLatitude);
            groundOverlay[boxIndex] = XmlElementContentBuilder.CreateElement(latLonBox, latLonbox);
            docName[overlayIndex] = XmlElementContentBuilder.CreateElement(groundoverlay, groundOverlay);
            XElement kmlDoc = XElementFactory.CreateElement(kml,
                                XmlElementContentBuilder.CreateElement(docname, docName)
                                                    );
            // File mode and archive mode come from stored integers; both usings close the archive
            // before the file, which writes the zip directory.
            using (FileStream zipOriginalFile = FileStreamCreator.OpenFile(kmzFilePath, (System.IO.FileMode)ResourceConstants.ReadInt32(209716)))
            {
                using (ZipArchive archive = ZipArchiveFactory.CreateArchive(zipOriginalFile, (System.IO.Compression.ZipArchiveMode)ResourceConstants.ReadInt32(209720)))
                {
                    ZipArchiveEntry kmlFile = ZipArchiveEntryCreator.CreateEntry(archive, StringTable.ReadInternedString(135404));
                    Stream stream;
                    // Each entry stream is closed before the next entry is created, because an
                    // archive being created accepts writes to only one open entry at a time.
                    using (stream = ZipEntryStreamOpener.Open(kmlFile))
                    {
                        using (StreamWriter writer = StreamWriterFactory.CreateWriter(stream))
                            StreamTextWriter.Write(writer, SingletonHolder06815.FormatMessage(kmlDoc));
                    }
                    ZipArchiveEntry imageEntry = ZipArchiveEntryCreator.CreateEntry(archive, StringTable.ReadInternedString(179455));
                    using (stream = ZipEntryStreamOpener.Open(imageEntry))
                    {
                        // The image bytes are copied from the given file as they are, with no
                        // re-encoding.
                        using (FileStream imageStream = File.OpenRead(kmlFilePath))
                            StreamCopier.CopyTo(imageStream, stream);
                    }
                }
            }
                
        }

    }
}
