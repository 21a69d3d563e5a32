/*
 * Export commands that take geometry or data from the active drawing and write it to outside
 * formats: an intermediate DXF handed to an external tool, GeoJSON, KML, shapefile, text-label
 * lines, point coordinate lines, block lists and a TIN-based GeoTIFF dialog. All methods but
 * InspectSelectedEntity start with the same gate, a license flag and then a
 * SlotHolder114.GetEntityId check, and they report the problem and stop if either fails. The
 * georeferenced exports then read an xrecord from the document, split its entries into CRS text
 * and, when present, a unit name and meters-per-unit scale, and build a Projection and
 * UnitLANNODEX from them. Geometry is read from a filtered user selection inside a document lock
 * and transaction, and files are written only after that transaction ends. Literal strings and
 * numbers come from ReadInternedString, ReadInt32 and ReadDouble rather than being written inline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.Views.Export_Views;
using static Singletons.ResourceConstants;
using static Singletons.StringTable;
using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
    /// <summary>
    /// Stateless holder for the export command handlers; apart from the four path and name fields
    /// below, each handler keeps its data in locals for a single run.
    /// </summary>
    internal class ExchangeCommands
    {
        /// <summary>
        /// Folder of the executing assembly, found once during type initialization; the two file
        /// paths below are built relative to it.
        /// </summary>
        public static string ExportFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Static field initializers run in textual order, so ExportFolder must stay declared above
        /// this field and LogFilePath or they would combine with null.
        /// </summary>
        public static string ConfigFilePath = Path.Combine(ExportFolder, ReadInternedString(168270));
        public static string LogFilePath = Path.Combine(ExportFolder, ReadInternedString(168315));
        /// <summary>
        /// Layer name read once from the string table when the class is first used.
        /// </summary>
        public static string DefaultLayerName = ReadInternedString(181924);

        /// <summary>
        /// Reads the drawing's georeference, lets the user pick entities through a selection filter
        /// and an output file, copies the picked objects into a new empty database, writes that
        /// database to an intermediate DXF in the temp folder, and hands the DXF path and chosen
        /// output path to ContourImporter.RunToolUnchecked.
        /// </summary>
        [CommandMethod("CYLAVIO", "OGML_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/export/ogml/", "Modify Grid")]
        public static void ModifyGrid()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            UnitLANNODEX modelUnitsLANNODEX = default;
            // License gate: without the key the command only prints a prefixed, formatted message
            // to the command line and ends.
            if (!EntryPoint.LicenseKey)
            {
                ed.WriteMessage(ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(23907)));
                return;
            }
            // A second gate: when GetEntityId for this database equals the stored value, an error
            // is reported and nothing else runs.
            if (SlotHolder114.GetEntityId(db) == ReadInt32(215672))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(159045)));
                return;
            }
            // The georeference lives in a document xrecord found by two keys. A null result means
            // none is stored: the error is shown, RasterImportCommands.RunAcsCommand is called,
            // and the export ends without resuming, so the command has to be started again
            // afterward.
            ResultBuffer geoData = DocumentXrecordReader.ReadRecord(doc, ReadInternedString(23940), ReadInternedString(23959));
            if (geoData == null)
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(23966)));
                RasterImportCommands.RunAcsCommand();
                return;
            }

            TypedValue[] values = geoData.AsArray();
            // Each xrecord entry is text holding a label and a value; Split on the separator
            // character gives the parts, and the part index selects the value. If the separator is
            // missing, Split returns the whole string as its only part, and a larger part index
            // throws IndexOutOfRangeException, which nothing here catches.
            string crsLine = values[ReadInt32(215676)].Value.ToString();
            char[] crsSeparator = new char[ReadInt32(215680)];
            crsSeparator[ReadInt32(215684)] = (char)ReadInt32(215688);
            string crsText = crsLine.Split(crsSeparator)[ReadInt32(215692)].ToString();
            // Records too short to hold the unit and scale entries fall through to the fixed
            // default unit below.
            if (values.Length > ReadInt32(215696))
            {
                string unitLine = values[ReadInt32(215700)].Value.ToString();
                char[] unitSeparator = new char[ReadInt32(215704)];
                unitSeparator[ReadInt32(215708)] = (char)ReadInt32(215712);
                string unitName = unitLine.Split(unitSeparator)[ReadInt32(215716)].ToString();
                string scaleLine = values[ReadInt32(215720)].Value.ToString();
                char[] scaleSeparator = new char[ReadInt32(215724)];
                scaleSeparator[ReadInt32(215728)] = (char)ReadInt32(215732);
                double metersPerUnit = Convert.ToDouble(scaleLine.Split(scaleSeparator)[ReadInt32(215736)].ToString());
                modelUnitsLANNODEX = new UnitLANNODEX(unitName, metersPerUnit);
            }
            else
            {
                // Fallback unit whose name and meters-per-unit factor both come from the tables;
                // ExportKml and ExportShapefile use the same name.
                modelUnitsLANNODEX = new UnitLANNODEX(ReadInternedString(76348), ReadDouble(215740));
            }
            // The projection is built from the CRS text alone. The unit scale travels separately
            // in modelUnitsLANNODEX and is applied at each Project call.
            Projection projection = BlockExporter.ParseProjection(crsText);

            // The selection filter is a DXF group code and value pair from the tables, so the
            // prompt only accepts entities that match it.
            TypedValue[] filterValues = new TypedValue[ReadInt32(215748)];
            filterValues[ReadInt32(215752)] = new TypedValue(ReadInt32(215756), ReadInternedString(184967));
            PromptSelectionResult selResult = ed.GetSelection(new SelectionFilter(filterValues));
            // A cancelled prompt or an empty selection ends the command before any dialog or file
            // is opened.
            if (selResult.Status != PromptStatus.OK) return;
            SelectionSet selSet = selResult.Value;
            if (selSet == null) return;

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = ReadInternedString(180474);
            saveDialog.DefaultExt = ReadInternedString(24036);
            // Cancelling the WinForms save dialog ends the command before the temp DXF is written.
            if (saveDialog.ShowDialog() != DialogResult.OK) return;
            string outputPath = saveDialog.FileName;
            // The intermediate DXF has a fixed name under the user's temp folder, so each run
            // overwrites the one before.
            string dxfPath = Path.Combine(Path.GetTempPath(), ReadInternedString(185088));

            // A fresh Database built with flags from the tables receives the copies; the using
            // block disposes it once DxfOut has written the file.
            using (Database exportDb = new Database(ReadInt32(215776) != 0, ReadInt32(215780) != 0))
            {
                ObjectIdCollection ids = new ObjectIdCollection(selResult.Value.GetObjectIds());
                IdMapping mapping = new IdMapping();
                // WblockCloneObjects copies the picked ids into exportDb's model space and records
                // source-to-copy ids in mapping; the duplicate-record mode comes from the tables.
                // The drawing's own objects are not altered.
                db.WblockCloneObjects(ids, SymbolUtilityServices.GetBlockModelSpaceId(exportDb), mapping, (DuplicateRecordCloning)ReadInt32(215784), ReadInt32(215788) != 0);
                // DXF precision and the DwgVersion enum value both come from the tables.
                exportDb.DxfOut(dxfPath, ReadInt32(215792), (DwgVersion)ReadInt32(215796));
            }
            // This call comes after the using block, so exportDb is disposed before the external
            // tool reads the DXF.
            ContourImporter.RunToolUnchecked(dxfPath, outputPath);
        }

        /// <summary>
        /// Builds GeoJSON from a selection. Each supported entity type becomes a point, a two-point
        /// line, an open polyline or a closed polygon, then goes through the deProject methods with
        /// the parsed projection and model units and gets its layer name as a property. The four
        /// lists are written in one pass once the transaction has ended.
        /// </summary>
        [CommandMethod("CYLAVIO", "OGJSON_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/export/ogjson/", "Import Raster Image")]
        public static void ExportGeoJson()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            UnitLANNODEX modelUnitsLANNODEX = default;
            if (!EntryPoint.LicenseKey)
            {
                ed.WriteMessage(ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(23907)));
                return;
            }
            if (SlotHolder114.GetEntityId(db) == ReadInt32(215804))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(159045)));
                return;
            }
            ResultBuffer geoData = DocumentXrecordReader.ReadRecord(doc, ReadInternedString(23940), ReadInternedString(23959));
            if (geoData == null)
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(23966)));
                RasterImportCommands.RunAcsCommand();
                return;
            }

            TypedValue[] values = geoData.AsArray();
            string crsLine = values[ReadInt32(215808)].Value.ToString();
            char[] crsSeparator = new char[ReadInt32(215812)];
            crsSeparator[ReadInt32(215816)] = (char)ReadInt32(215820);
            string crsText = crsLine.Split(crsSeparator)[ReadInt32(215824)].ToString();
            if (values.Length > ReadInt32(215828))
            {
                string unitLine = values[ReadInt32(215832)].Value.ToString();
                char[] unitSeparator = new char[ReadInt32(215836)];
                unitSeparator[ReadInt32(215840)] = (char)ReadInt32(215844);
                string unitName = unitLine.Split(unitSeparator)[ReadInt32(215848)].ToString();
                string scaleLine = values[ReadInt32(215852)].Value.ToString();
                char[] scaleSeparator = new char[ReadInt32(215856)];
                scaleSeparator[ReadInt32(215860)] = (char)ReadInt32(215864);
                double metersPerUnit = Convert.ToDouble(scaleLine.Split(scaleSeparator)[ReadInt32(215868)].ToString());
                modelUnitsLANNODEX = new UnitLANNODEX(unitName, metersPerUnit);
            }
            else
            {
                modelUnitsLANNODEX = new UnitLANNODEX(ReadInternedString(76348), ReadDouble(215872));
            }
            Projection projection = BlockExporter.ParseProjection(crsText);

            TypedValue[] filterValues = new TypedValue[ReadInt32(215880)];
            filterValues[ReadInt32(215884)] = new TypedValue(ReadInt32(215888), ReadInternedString(184967));
            PromptSelectionResult selResult = ed.GetSelection(new SelectionFilter(filterValues));
            if (selResult.Status != PromptStatus.OK) return;
            SelectionSet selSet = selResult.Value;
            if (selSet == null) return;

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = ReadInternedString(185105);
            saveDialog.DefaultExt = ReadInternedString(24036);
            if (saveDialog.ShowDialog() != DialogResult.OK) return;
            string outputPath = saveDialog.FileName;

            // One list per GeoJSON geometry kind; the loop below fills them and GeoJSONWriter
            // reads them after the transaction.
            List<JSONPoint> points = new List<JSONPoint>();
            List<JSONLine> lines = new List<JSONLine>();
            List<JSONPolyline> polylines = new List<JSONPolyline>();
            List<JSONPolygon> polygons = new List<JSONPolygon>();
            // Property key under which every feature stores the source entity's layer name.
            string layerKey = ReadInternedString(102687);

            // The document lock and read transaction cover the whole loop, so every entity is
            // opened in the same transaction and released together.
            using (DocumentLock docLock = doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // processed starts from a table value and goes up once per entity converted
                // without an exception; total is the selection size and is the denominator for the
                // progress percentage.
                int processed = ReadInt32(215924);
                int total = selSet.Count;
                string message = SlotHolder076.FormatValue(ReadInternedString(185178));
                using (ProgressWindowService progress = new ProgressWindowService())
                {
                    progress.SetMessage(message);
                    foreach (SelectedObject selObj in selSet)
                    {
                        // Cancellation is checked before each entity. Returning here leaves all
                        // three using blocks, so the progress window closes, the transaction is
                        // disposed without Commit, the lock is released and no file is written.
                        if (progress.IsCancelled) return;
                        try
                        {
                            // Opened with a mode from the tables; `as Entity` yields null for
                            // non-entities, which then match none of the type tests below and add
                            // nothing.
                            Entity ent = tr.GetObject(selObj.ObjectId, (OpenMode)ReadInt32(215928)) as Entity;
                            // The type tests run in order and the first match wins. Only X and Y
                            // are kept for every geometry, so Z values are dropped.
                            if (ent is DBPoint)
                            {
                                DBPoint dbPoint = ent as DBPoint;
                                JSONPoint point = new JSONPoint(dbPoint.Position.X, dbPoint.Position.Y, ReadInt32(215932) != 0);
                                point.deProjectPoint(projection, modelUnitsLANNODEX);
                                point.AddProperty(layerKey, ent.Layer);
                                points.Add(point);
                            }
                            else if (ent is Line)
                            {
                                // The line is cloned and the clone disposed by the using block;
                                // its start and end points become a two-point JSONLine.
                                using (Line line = ent.Clone() as Line)
                                {
                                    JSONPoint start = new JSONPoint(line.StartPoint.X, line.StartPoint.Y, ReadInt32(215936) != 0);
                                    JSONPoint end = new JSONPoint(line.EndPoint.X, line.EndPoint.Y, ReadInt32(215940) != 0);
                                    JSONLine jsonLine = new JSONLine(start, end);
                                    jsonLine.deProject(projection, modelUnitsLANNODEX);
                                    jsonLine.AddProperty(layerKey, ent.Layer);
                                    lines.Add(jsonLine);
                                }
                            }
                            else if (ent is Polyline)
                            {
                                // Working on a clone keeps the drawing's polyline unchanged. When
                                // there are bulges, the clone is replaced by the polyline
                                // FlattenBulges returns before vertices are collected.
                                Polyline pline = ent.Clone() as Polyline;
                                if (pline.HasBulges) pline = PolylineBulgeReducer.FlattenBulges(pline);
                                Point2dCollection vertices = PolylinePoint2dCollector.GetPoints(pline);
                                // Open polylines become JSONPolyline; closed ones become
                                // JSONPolygon.
                                if (!pline.Closed)
                                {
                                    JSONPolyline jsonPolyline = new JSONPolyline();
                                    foreach (Point2d pt in vertices)
                                        jsonPolyline.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(215948) != 0));
                                    jsonPolyline.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolyline.AddProperty(layerKey, ent.Layer);
                                    polylines.Add(jsonPolyline);
                                }
                                else
                                {
                                    JSONPolygon jsonPolygon = new JSONPolygon();
                                    foreach (Point2d pt in vertices)
                                        jsonPolygon.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(215952) != 0));
                                    // After the vertex loop, one more point copied from the vertex
                                    // at a table index is appended, so the polygon holds one point
                                    // more than the polyline has vertices: a closed four-vertex
                                    // rectangle gives five points. The circle, curve, hatch and
                                    // Polyline3d polygon branches do the same.
                                    jsonPolygon.AddPoint(new JSONPoint(vertices[ReadInt32(215956)].X, vertices[ReadInt32(215960)].Y, ReadInt32(215964) != 0));
                                    jsonPolygon.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolygon.AddProperty(layerKey, ent.Layer);
                                    polygons.Add(jsonPolygon);
                                }
                            }
                            else if (ent is Arc)
                            {
                                Arc arc = ent as Arc;
                                // Arcs are turned into a polyline, cloned and flattened like
                                // polylines, and always go to the polylines list, with no closed
                                // test.
                                Polyline arcPline = ArcToPolylineConverter.ToPolyline(arc).Clone() as Polyline;
                                if (arcPline.HasBulges) arcPline = PolylineBulgeReducer.FlattenBulges(arcPline);
                                Point2dCollection arcVertices = PolylinePoint2dCollector.GetPoints(arcPline);
                                JSONPolyline jsonPolyline = new JSONPolyline();
                                foreach (Point2d pt in arcVertices)
                                    jsonPolyline.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(215968) != 0));
                                jsonPolyline.deProject(projection, modelUnitsLANNODEX);
                                jsonPolyline.AddProperty(layerKey, ent.Layer);
                                polylines.Add(jsonPolyline);
                            }
                            else if (ent is Spline || ent is Ellipse)
                            {
                                // Splines and ellipses go through EntityPolylineConverter. There
                                // is no bulge-flattening step here, and the result's Closed flag
                                // picks polyline or polygon.
                                Polyline curvePline = EntityPolylineConverter.ToPolyline(ent).Clone() as Polyline;
                                Point2dCollection curveVertices = PolylinePoint2dCollector.GetPoints(curvePline);
                                if (!curvePline.Closed)
                                {
                                    JSONPolyline jsonPolyline = new JSONPolyline();
                                    foreach (Point2d pt in curveVertices)
                                        jsonPolyline.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(215980) != 0));
                                    jsonPolyline.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolyline.AddProperty(layerKey, ent.Layer);
                                    polylines.Add(jsonPolyline);
                                }
                                else
                                {
                                    JSONPolygon jsonPolygon = new JSONPolygon();
                                    foreach (Point2d pt in curveVertices)
                                        jsonPolygon.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(215984) != 0));
                                    jsonPolygon.AddPoint(new JSONPoint(curveVertices[ReadInt32(215988)].X, curveVertices[ReadInt32(215992)].Y, ReadInt32(215996) != 0));
                                    jsonPolygon.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolygon.AddProperty(layerKey, ent.Layer);
                                    polygons.Add(jsonPolygon);
                                }
                            }
                            else if (ent is Circle)
                            {
                                Circle circle = ent as Circle;
                                // The circle becomes a polyline with a segment count from the
                                // tables; as with the other curves, its Closed flag picks the
                                // output kind.
                                Polyline circlePline = CircleSegmentedPolylineConverter.ToPolyline(circle, ReadInt32(216000));
                                Point2dCollection circleVertices = PolylinePoint2dCollector.GetPoints(circlePline);
                                if (!circlePline.Closed)
                                {
                                    JSONPolyline jsonPolyline = new JSONPolyline();
                                    foreach (Point2d pt in circleVertices)
                                        jsonPolyline.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(216008) != 0));
                                    jsonPolyline.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolyline.AddProperty(layerKey, ent.Layer);
                                    polylines.Add(jsonPolyline);
                                }
                                else
                                {
                                    JSONPolygon jsonPolygon = new JSONPolygon();
                                    foreach (Point2d pt in circleVertices)
                                        jsonPolygon.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(216012) != 0));
                                    jsonPolygon.AddPoint(new JSONPoint(circleVertices[ReadInt32(216016)].X, circleVertices[ReadInt32(216020)].Y, ReadInt32(216024) != 0));
                                    jsonPolygon.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolygon.AddProperty(layerKey, ent.Layer);
                                    polygons.Add(jsonPolygon);
                                }
                            }
                            else if (ent is Hatch)
                            {
                                Hatch hatch = ent as Hatch;
                                // The hatch's boundary curves are gathered into a
                                // DBObjectCollection so Region.CreateFromCurves can build regions
                                // from them.
                                List<Curve> boundaries = HatchBoundaryCurveReader.GetBoundaryCurves(hatch);
                                DBObjectCollection curveCollection = new DBObjectCollection();
                                foreach (Curve curve in boundaries)
                                    curveCollection.Add(curve);
                                DBObjectCollection regions = Region.CreateFromCurves(curveCollection);
                                // A polygon is made only when enough regions form, and only the
                                // region at a table index is converted; a hatch that yields too
                                // few regions adds nothing.
                                if (regions.Count > ReadInt32(216028))
                                {
                                    Region region = regions[ReadInt32(216032)] as Region;
                                    Polyline regionPline = RegionPolylineConverter.ToPolyline(region);
                                    Point2dCollection regionVertices = PolylinePoint2dCollector.GetPoints(regionPline);
                                    JSONPolygon jsonPolygon = new JSONPolygon();
                                    foreach (Point2d pt in regionVertices)
                                        jsonPolygon.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(216036) != 0));
                                    jsonPolygon.AddPoint(new JSONPoint(regionVertices[ReadInt32(216040)].X, regionVertices[ReadInt32(216044)].Y, ReadInt32(216048) != 0));
                                    jsonPolygon.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolygon.AddProperty(layerKey, ent.Layer);
                                    polygons.Add(jsonPolygon);
                                    // Regions from CreateFromCurves are not added to the database,
                                    // so the converted one is disposed here once its vertices have
                                    // been read.
                                    region.Dispose();
                                }
                                // The boundary curves are disposed whether or not a region was
                                // made.
                                foreach (Curve curve in boundaries)
                                    curve.Dispose();
                            }
                            else if (ent is Polyline3d)
                            {
                                Polyline3d poly3d = ent as Polyline3d;
                                // Polyline3dFlattener gives a 2D polyline; its Closed flag picks
                                // polyline or polygon, as in the other branches.
                                Polyline flatPline = Polyline3dFlattener.ToPolyline(poly3d);
                                Point2dCollection flatVertices = PolylinePoint2dCollector.GetPoints(flatPline);
                                if (!flatPline.Closed)
                                {
                                    JSONPolyline jsonPolyline = new JSONPolyline();
                                    foreach (Point2d pt in flatVertices)
                                        jsonPolyline.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(216056) != 0));
                                    jsonPolyline.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolyline.AddProperty(layerKey, ent.Layer);
                                    polylines.Add(jsonPolyline);
                                }
                                else
                                {
                                    JSONPolygon jsonPolygon = new JSONPolygon();
                                    foreach (Point2d pt in flatVertices)
                                        jsonPolygon.AddPoint(new JSONPoint(pt.X, pt.Y, ReadInt32(216060) != 0));
                                    jsonPolygon.AddPoint(new JSONPoint(flatVertices[ReadInt32(216064)].X, flatVertices[ReadInt32(216068)].Y, ReadInt32(216072) != 0));
                                    jsonPolygon.deProject(projection, modelUnitsLANNODEX);
                                    jsonPolygon.AddProperty(layerKey, ent.Layer);
                                    polygons.Add(jsonPolygon);
                                }
                            }
                        }
                        catch (Teigha.Runtime.Exception)
                        {
                            continue;
                        }
                        catch (NullReferenceException)
                        {
                            continue;
                        }
                        processed += ReadInt32(216076);
                        // Casting to double before dividing avoids integer truncation: 3 of 12
                        // entities gives 0.25, multiplied by the scale factor from the tables,
                        // then cut to int for SetProgress.
                        double percent = (double)processed / (double)total * ReadDouble(216080);
                        progress.SetProgress((int)percent);
                    }
                    progress.Close();
                }
                // Commit ends the read transaction only after the whole selection has been
                // processed.
                tr.Commit();
            }

            // Writing happens outside the lock and transaction, from the plain lists; the Add
            // calls take points, lines, polygons and polylines, then WriteGeoJsonFile produces the
            // file at the chosen path.
            GeoJSONWriter writer = new GeoJSONWriter(outputPath);
            writer.AddPoints(points);
            writer.AddLines(lines);
            writer.AddPolygons(polygons);
            writer.AddPolylines(polylines);
            writer.WriteGeoJsonFile();
        }

        /// <summary>
        /// Runs the same gates and georeference parsing as the GeoJSON export, then hands the
        /// projection and units to Export_KML_View; selection and file writing are left to that
        /// dialog.
        /// </summary>
        [CommandMethod("CYLAVIO", "OKML_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/export/okml/", "Import Raster Image")]
        public static void ExportKml()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            UnitLANNODEX modelUnitsLANNODEX = default;
            if (!EntryPoint.LicenseKey)
            {
                ed.WriteMessage(ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(23907)));
                return;
            }
            if (SlotHolder114.GetEntityId(db) == ReadInt32(216092))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(159045)));
                return;
            }
            ResultBuffer geoData = DocumentXrecordReader.ReadRecord(doc, ReadInternedString(23940), ReadInternedString(23959));
            if (geoData == null)
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(23966)));
                RasterImportCommands.RunAcsCommand();
                return;
            }

            TypedValue[] values = geoData.AsArray();
            string crsLine = values[ReadInt32(216096)].Value.ToString();
            char[] crsSeparator = new char[ReadInt32(216100)];
            crsSeparator[ReadInt32(216104)] = (char)ReadInt32(216108);
            string crsText = crsLine.Split(crsSeparator)[ReadInt32(216112)].ToString();
            if (values.Length > ReadInt32(216116))
            {
                string unitLine = values[ReadInt32(216120)].Value.ToString();
                char[] unitSeparator = new char[ReadInt32(216124)];
                unitSeparator[ReadInt32(216128)] = (char)ReadInt32(216132);
                string unitName = unitLine.Split(unitSeparator)[ReadInt32(216136)].ToString();
                string scaleLine = values[ReadInt32(216140)].Value.ToString();
                char[] scaleSeparator = new char[ReadInt32(216144)];
                scaleSeparator[ReadInt32(216148)] = (char)ReadInt32(216152);
                double metersPerUnit = Convert.ToDouble(scaleLine.Split(scaleSeparator)[ReadInt32(216156)].ToString());
                modelUnitsLANNODEX = new UnitLANNODEX(unitName, metersPerUnit);
            }
            else
            {
                modelUnitsLANNODEX = new UnitLANNODEX(ReadInternedString(76348), ReadDouble(216160));
            }
            Projection projection = BlockExporter.ParseProjection(crsText);
            Export_KML_View kmlView = new Export_KML_View(projection, modelUnitsLANNODEX);
            kmlView.ShowDialog();
        }

        /// <summary>
        /// Instance method, unlike the other handlers. After the gates, a missing georeference
        /// reports an error and calls RunAcsCommand, while a present one opens Export_SHP_View.
        /// Both paths reach CommandFinisher.Finish, but the early returns from the gates skip it.
        /// </summary>
        [CommandMethod("CYLAVIO", "OSHP_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/export/oshp/", "Import Raster Image")]
        public void ExportShapefile()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            UnitLANNODEX modelUnitsLANNODEX = default;
            if (!EntryPoint.LicenseKey)
            {
                ed.WriteMessage(ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(23907)));
                return;
            }
            if (SlotHolder114.GetEntityId(db) == ReadInt32(216356))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(159045)));
                return;
            }
            ResultBuffer geoData = DocumentXrecordReader.ReadRecord(doc, ReadInternedString(23940), ReadInternedString(23959));
            if (geoData == null)
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(23966)));
                RasterImportCommands.RunAcsCommand();
            }
            else
            {
                TypedValue[] values = geoData.AsArray();
                string crsLine = values[ReadInt32(216360)].Value.ToString();
                char[] crsSeparator = new char[ReadInt32(216364)];
                crsSeparator[ReadInt32(216368)] = (char)ReadInt32(216372);
                string crsText = crsLine.Split(crsSeparator)[ReadInt32(216376)].ToString();
                // Older records may hold only the CRS entry. The unit and scale entries are read
                // only when the record holds them; otherwise a fixed unit is used.
                Projection projection = BlockExporter.ParseProjection(crsText);
                // The record must be longer than the larger of the unit and scale indices, so both
                // reads below stay in range; any shorter record uses the default unit.
                if (values.Length > Math.Max(ReadInt32(216380), ReadInt32(216400)))
                {
                    string unitLine = values[ReadInt32(216380)].Value.ToString();
                    char[] unitSeparator = new char[ReadInt32(216384)];
                    unitSeparator[ReadInt32(216388)] = (char)ReadInt32(216392);
                    string unitName = unitLine.Split(unitSeparator)[ReadInt32(216396)].ToString();
                    string scaleLine = values[ReadInt32(216400)].Value.ToString();
                    char[] scaleSeparator = new char[ReadInt32(216404)];
                    scaleSeparator[ReadInt32(216408)] = (char)ReadInt32(216412);
                    double metersPerUnit = Convert.ToDouble(scaleLine.Split(scaleSeparator)[ReadInt32(216416)].ToString());
                    modelUnitsLANNODEX = new UnitLANNODEX(unitName, metersPerUnit);
                }
                else
                {
                    modelUnitsLANNODEX = new UnitLANNODEX(ReadInternedString(76348), ReadDouble(216160));
                }
                // The shapefile dialog gets the raw CRS text rather than the parsed Projection,
                // together with the units.
                Export_SHP_View shpView = new Export_SHP_View(crsText, modelUnitsLANNODEX);
                shpView.ShowDialog();
            }
            CommandFinisher.Finish();
        }

        /// <summary>
        /// Has no CommandMethod attribute. Asks for any selection, takes the id at a table index,
        /// opens that object in a transaction with a table-chosen mode, discards it and commits.
        /// </summary>
        public static void InspectSelectedEntity()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            PromptSelectionResult selResult = ed.GetSelection();
            ObjectId objectId = selResult.Value.GetObjectIds()[ReadInt32(216420)];
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                tr.GetObject(objectId, (OpenMode)ReadInt32(216424));
                tr.Commit();
            }
        }

        /// <summary>
        /// Writes the selected single-line and multiline texts to a text file, one formatted line
        /// each, holding a running index, the insertion X, Y and Z, and the text string.
        /// </summary>
        [CommandMethod("CYLAVIO", "BPTEXT_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/import/bptext/", "Import Raster Image")]
        public static void ExportTextLabels()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            if (!EntryPoint.LicenseKey)
            {
                ed.WriteMessage(ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(23907)));
                return;
            }
            if (SlotHolder114.GetEntityId(db) == ReadInt32(216432))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(159045)));
                return;
            }

            PromptSelectionOptions pso = new PromptSelectionOptions();
            TypedValue[] filterValues = new TypedValue[ReadInt32(216436)];
            // The filter value from the tables decides which entity types can be picked.
            filterValues[ReadInt32(216440)] = new TypedValue(ReadInt32(216444), ReadInternedString(185296));
            SelectionFilter filter = new SelectionFilter(filterValues);
            PromptSelectionResult selResult = ed.GetSelection(pso, filter);
            if (selResult.Status != PromptStatus.OK) return;
            SelectionSet selSet = selResult.Value;

            string fileName = "";
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
            saveDialog.DefaultExt = ReadInternedString(33236);
            saveDialog.Filter = ReadInternedString(33245);
            // The WPF SaveFileDialog returns a nullable bool; only true continues, and anything
            // else ends the command before the drawing is read.
            bool? dialogResult = saveDialog.ShowDialog();
            if (dialogResult.Value)
            {
                fileName = saveDialog.FileName;
            }
            else
            {
                return;
            }

            List<TextObject> texts = new List<TextObject>();
            using (DocumentLock docLock = doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject selObj in selSet)
                {
                    Entity ent = (Entity)tr.GetObject(selObj.ObjectId, (OpenMode)ReadInt32(216456));
                    // Anything that is not DBText is treated as MText, so this relies on the
                    // selection filter letting only those two kinds through; any other type would
                    // make mtext null and throw.
                    if (ent is DBText)
                    {
                        DBText text = ent as DBText;
                        // Single-line text uses Position and multiline text uses Location as the
                        // coordinate written out.
                        texts.Add(new TextObject(text.TextString, text.Position));
                    }
                    else
                    {
                        MText mtext = ent as MText;
                        texts.Add(new TextObject(mtext.Text, mtext.Location));
                    }
                }
                tr.Commit();
            }

            using (StreamWriter writer = new StreamWriter(fileName))
            {
                // The index starts at a table value and goes up by a table step for each line, so
                // line numbers follow the selection order.
                int index = ReadInt32(216460);
                foreach (TextObject textObject in texts)
                {
                    string lineFormat = ReadInternedString(152091);
                    object[] fields = new object[ReadInt32(216464)];
                    fields[ReadInt32(216468)] = index.ToString();
                    // X, Y and Z use the same numeric format string, applied with the current
                    // culture.
                    fields[ReadInt32(216472)] = textObject.Position.X.ToString(ReadInternedString(29420));
                    fields[ReadInt32(216476)] = textObject.Position.Y.ToString(ReadInternedString(29420));
                    fields[ReadInt32(216480)] = textObject.Position.Z.ToString(ReadInternedString(29420));
                    fields[ReadInt32(216484)] = textObject.Text.ToString();
                    writer.WriteLine(string.Format(lineFormat, fields));
                    index += ReadInt32(216488);
                }
                writer.Close();
            }
            // Finish runs only after a completed write; the early returns above skip it.
            CommandFinisher.Finish();
        }

        /// <summary>
        /// Collects the positions of the selected points under a progress window, then writes each
        /// as one formatted X, Y, Z line under a second progress window.
        /// </summary>
        [CommandMethod("CYLAVIO", "XCSV_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/import/xcsv/", "Import Raster Image")]
        public static void ExportPointsCsv()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            if (!EntryPoint.LicenseKey)
            {
                ed.WriteMessage(ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(23907)));
                return;
            }
            if (SlotHolder114.GetEntityId(db) == ReadInt32(216496))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(159045)));
                return;
            }

            // Default file name from the tables; it is replaced by the dialog's choice, and a
            // cancelled dialog ends the command.
            string fileName = ReadInternedString(185317);
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(185394));
            TypedValue[] filterValues = new TypedValue[ReadInt32(216500)];
            // SetValue places the filter pair at a table index, the same as assigning through the
            // indexer.
            filterValues.SetValue(new TypedValue(ReadInt32(216504), ReadInternedString(147739)), ReadInt32(216508));
            SelectionFilter filter = new SelectionFilter(filterValues);
            PromptSelectionResult selResult = ed.GetSelection(pso, filter);
            if (selResult.Status != PromptStatus.OK) return;
            SelectionSet selSet = selResult.Value;

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Title = SlotHolder076.FormatValue(ReadInternedString(185413));
            saveDialog.CheckFileExists = ReadInt32(216520) != 0;
            saveDialog.DefaultExt = ReadInternedString(55063);
            saveDialog.Filter = ReadInternedString(185432);
            saveDialog.FilterIndex = ReadInt32(216524);
            saveDialog.RestoreDirectory = ReadInt32(216528) != 0;
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveDialog.FileName;
            }
            else return;

            List<Point3d> pointList = new List<Point3d>();
            string message = SlotHolder076.FormatValue(ReadInternedString(185479));
            using (ProgressWindowService progress = new ProgressWindowService())
            {
                progress.SetMessage(message);
                long total = selSet.Count;
                using (DocumentLock docLock = doc.LockDocument())
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    int processed = ReadInt32(216536);
                    foreach (SelectedObject selObj in selSet)
                    {
                        // `as DBPoint` followed by `.Position` relies on the filter admitting only
                        // points; any other entity throws a NullReferenceException that is not
                        // caught.
                        DBPoint dbPoint = tr.GetObject(selObj.ObjectId, (OpenMode)ReadInt32(216540)) as DBPoint;
                        Point3d position = dbPoint.Position;
                        pointList.Add(position);
                        processed += ReadInt32(216544);
                        double percent = (double)processed / (double)total * ReadDouble(216548);
                        progress.SetProgress((int)percent);
                        // Unlike the GeoJSON loop, cancellation is checked after the point is
                        // added. Returning here disposes the transaction without Commit, and no
                        // file has been created yet.
                        if (progress.IsCancelled) return;
                    }
                    tr.Commit();
                    progress.Close();
                }
            }

            using (ProgressWindowService progress = new ProgressWindowService())
            {
                message = SlotHolder076.FormatValue(ReadInternedString(136357));
                progress.SetMessage(message);
                // Second phase: progress is measured against the collected point count, not the
                // selection size.
                int total = pointList.Count;
                int written = ReadInt32(216556);
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    foreach (Point3d pt in pointList)
                    {
                        // Composite format with three arguments, formatted with the current
                        // culture.
                        writer.WriteLine(ReadInternedString(138296), pt.X, pt.Y, pt.Z);
                        written += ReadInt32(216560);
                        double percent = (double)written / (double)total * ReadDouble(216564);
                        progress.SetProgress((int)percent);
                        // Cancelling while writing leaves a file holding the lines written so far,
                        // because leaving the using block disposes the StreamWriter and flushes
                        // its buffer.
                        if (progress.IsCancelled) return;
                    }
                }
                progress.Close();
            }
        }

        /// <summary>
        /// After the gates, checks that the drawing has block names, then builds BlockInfo entries,
        /// with thumbnails under Paths.executableThumbnailsPath, and shows them in
        /// ExportBlocks_View.
        /// </summary>
        [CommandMethod("CYLAVIO", "BCSV_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/import/bcsv/", "Import Raster Image")]
        public static void ExportBlocks()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            if (!EntryPoint.LicenseKey)
            {
                ed.WriteMessage(ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(23907)));
                return;
            }
            if (SlotHolder114.GetEntityId(db) == ReadInt32(216576))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(159045)));
                return;
            }
            // This list is used only for the count test; when the count equals the table value,
            // the command reports an error and stops before the dialog.
            List<string> blockNames = DrawingBlockNameLister.GetBlockNames().ToList();
            if (blockNames.Count == ReadInt32(216580))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(185490)));
                return;
            }
            List<BlockInfo> blocks = CYLAVIO.Commands.BlocksAndData.GetAllBlockNames(doc, Paths.executableThumbnailsPath);
            ExportBlocks_View blocksView = new ExportBlocks_View(blocks);
            blocksView.ShowDialog();
        }

        /// <summary>
        /// Has no CommandMethod attribute. Reads the georeference as a tuple, stops with an error
        /// when the projection is null, and opens Export_Geotiff_View only when there are more TIN
        /// datasets than a table threshold; otherwise it reports an error.
        /// </summary>
        public static void ExportGeotiff()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            if (!EntryPoint.LicenseKey)
            {
                ed.WriteMessage(ReadInternedString(23821) + SlotHolder076.FormatValue(ReadInternedString(23907)));
                return;
            }
            if (SlotHolder114.GetEntityId(db) == ReadInt32(216588))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(159045)));
                return;
            }
            (Projection projection, UnitLANNODEX modelUnitsLANNODEX, string crsName) = DocumentCrsDataReader.GetGeoreference(doc);
            if (projection == null)
            {
                SlotHolder046.ReportError(ReadInternedString(185519));
                return;
            }
            List<TinDataset> tins = SingletonHolder1119.GetTinDatasets();
            if (tins.Count > ReadInt32(216592))
            {
                Export_Geotiff_View geotiffView = new Export_Geotiff_View(tins);
                geotiffView.ShowDialog();
            }
            else
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(ReadInternedString(185602)));
            }
        }
    }
}
