/*
 * Turns survey and drawing geometry into point blocks. Each point block is a reference to a named
 * block that carries PID, DESC and elevation-style attributes, plus an extension-dictionary
 * Xrecord linking it to a point group name, point number and description. Before inserting, the
 * creators make sure the block definition exists in the active drawing, importing it from a blocks
 * drawing through ImportBlock when absent; only CreatePointBlock(Point3d, ...) skips this and
 * expects it defined. References go into the current space inside a locked document and a
 * transaction. Block names are the point group file name plus the suffix paired with its first
 * label style. Points come from screen picks, selected objects, CogoPoint lists, or polyline
 * vertices and centroids.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.ViewModels.PG_VMs;
using CYLAVIO.Views.PG_Views;
using CYLAVIO.Views.SubViews;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Helpers
{
    public static partial class PointAdder
    {
        /// <summary>
        /// Lets the user pick polylines on matching layers and hands them, still open, to
        /// AddPointsFromPolylinesInPointGroup under this point group's name. Returns without
        /// changes when the prompt is cancelled or the selection is empty.
        /// </summary>
        public static void AddPointsFromEntitiesToPointGroup(this PointGroup pg)
        {
            string pointGroupName = pg.Name();

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // Let the user select polylines
            PromptSelectionOptions promptOptions = new PromptSelectionOptions();
            promptOptions.MessageForAdding = "Select Polylines";
            promptOptions.AllowDuplicates = false;

            // Top-level conditions in a selection filter are joined with AND, so an object passes
            // only if its type is LWPOLYLINE or POLYLINE and its layer passes the second OR group;
            // the trailing asterisk matches any layer name beginning with that text.
            TypedValue[] filters =
            {
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.Start, "LWPOLYLINE"),
                new TypedValue((int)DxfCode.Start, "POLYLINE"),
                new TypedValue((int)DxfCode.Operator, "OR>"),
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.LayerName, "Survey*"),
                new TypedValue((int)DxfCode.LayerName, "Design*"),
                new TypedValue((int)DxfCode.LayerName, 0),
                new TypedValue((int)DxfCode.Operator, "OR>")
            };

            SelectionFilter filter = new SelectionFilter(filters);
            PromptSelectionResult selection = ed.GetSelection(promptOptions, filter);

            if (selection.Status != PromptStatus.OK)
            {
                return;
            }
            SelectionSet ss = selection.Value;

            if (ss.Count == 0)
            {
                return;
            }

            List<Polyline> plines = new List<Polyline>();
            List<Polyline3d> pl3ds = new List<Polyline3d>();

            // Objects are sorted into lightweight and 3D lists and stay open in this transaction
            // while their points are read. Polylines of other kinds are dropped.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject selectionObject in ss)
                {
                    if (!(selectionObject is null))
                    {
                        Entity ent = tr.GetObject(selectionObject.ObjectId, OpenMode.ForWrite) as Entity;

                        if (ent is Polyline pl)
                            plines.Add(pl);

                        else if (ent is Polyline3d pl3d)
                            pl3ds.Add(pl3d);
                    }
                }
                // The point step runs before Commit so the collected objects are still open in
                // this transaction while their vertices are read; that step shows a dialog and,
                // for 3D polylines, starts its own nested transaction.
                if (plines.Count > 0 || pl3ds.Count > 0)
                {
                    AddPointsFromPolylinesInPointGroup(plines, pl3ds, pointGroupName);
                }
                // Commit runs whether or not any polyline was collected.
                tr.Commit();
            }
        }

        /// <summary>
        /// Repeatedly asks for a screen point and inserts one point block there at the group's
        /// scale, adding the returned CogoPoint to the group's point list. Does nothing if the
        /// group's block is not defined in the current drawing. The loop ends at the first prompt
        /// that does not return OK, such as Escape.
        /// </summary>
        public static void DrawOnScreen(this PointGroup pg)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            if (!pg.BlockIsDefinedInCurrentDoc())
                return;

            // Block name is the group file name without extension, an underscore, and the suffix
            // at the same index as the group's first label style in LabelStyles; e.g. file
            // "Site.pg" whose first style sits at index 1 with suffix "S2" gives "Site_S2". The
            // other block-name builders repeat this rule and must stay in step with it and with
            // the block names in the blocks drawing.
            string blkName = Path.GetFileNameWithoutExtension(pg.FilePath) + "_" +
                Settings.PointGroupSettings.LabelStylesBlockSuffix[Settings.PointGroupSettings.LabelStyles.IndexOf(pg.LabelStyles().FirstOrDefault())];
            string pgName = pg.Name();
            double scale = pg.Scale();

            var ppo = new PromptPointOptions("\nSpecify a Point or [ESCAPE]:");
            PromptStatus status;
            do
            {
                var ppr = ed.GetPoint(ppo);

                if (ppr.Status != PromptStatus.OK)
                {
                    break;
                }

                var wp = ppr.Value;
                // These are passed positionally to CreatePointBlock(Point3d, ...), whose
                // parameters after the block name are desc then pid, so this text fills the DESC
                // attribute and the Xrecord description, and the next value fills PID and the
                // point number.
                string blkStyle = "ANSI";
                string pid = "QPoint";
                pg.Points().Add(CreatePointBlock(wp, blkName, blkStyle, pid, pgName, scale));
                // Only reached after an OK result, so the loop actually leaves through the break
                // above.
                status = ppr.Status;
            } while (status == PromptStatus.OK);
        }

        /// <summary>
        /// Ensures a block definition with the given name exists in the active drawing, importing
        /// it from the point blocks drawing in the configured executable block folder when missing.
        /// Returns true if the block was already present or the import succeeded, false if the
        /// import failed.
        /// </summary>
        public static bool definePointBlockInCurrentDoc(string PointBlockName)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            bool blockDefined = false;
            using (DocumentLock loc = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Access the block table to check for the named block
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);

                    // If no block is defined...
                    if (!bt.Has(PointBlockName))
                    {
                        // Import the missing block from the accompanying drawing file
                        string sourceFilePath =
                        Path.Combine(Settings.Paths.executableBlockPath, Settings.PointGroupSettings.PointGroupPointBlocksFileName);

                        // ImportBlock reads the blocks drawing into a side database and clones the
                        // named definition into this drawing; it writes its own failure messages
                        // to the command line.
                        bool blockImported = ImportBlock(sourceFilePath, PointBlockName);
                        // Returning from inside the using blocks disposes the transaction without
                        // Commit and releases the lock; only the block table was read.
                        if (!blockImported)
                            return blockDefined;

                        blockDefined = true;
                    }
                    else
                        blockDefined = true;

                    tr.Commit();
                }
            }
            return blockDefined;
        }

        /// <summary>
        /// Same check-and-import as the string overload, with the block name derived from the point
        /// group. Returns false without touching the drawing when the group has no name.
        /// </summary>
        public static bool definePointBlockInCurrentDoc(this PointGroup pg)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            bool blockDefined = false;
            string pgName = pg.Name();
            if (string.IsNullOrEmpty(pgName))
                return blockDefined;

            string PointBlockName = Path.GetFileNameWithoutExtension(pg.FilePath) + "_" +
                Settings.PointGroupSettings.LabelStylesBlockSuffix[Settings.PointGroupSettings.LabelStyles.IndexOf(pg.LabelStyles().FirstOrDefault())];
            using (DocumentLock loc = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Access the block table to check for the named block
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);

                    // If no block is defined...
                    if (!bt.Has(PointBlockName))
                    {
                        // Import the missing block from the accompanying drawing file
                        string sourceFilePath =
                        System.IO.Path.Combine(Settings.Paths.executableBlockPath, Settings.PointGroupSettings.PointGroupPointBlocksFileName);

                        bool blockImported = ImportBlock(sourceFilePath, PointBlockName);
                        if (!blockImported)
                            return blockDefined;

                        blockDefined = true;
                    }
                    else
                        blockDefined = true;

                    tr.Commit();
                }
            }
            return blockDefined;
        }

        /// <summary>
        /// Inserts one point block per given CogoPoint for this group under a progress window, then
        /// zooms to the group's extents and regenerates. Returns false when the group has no name
        /// or when creation failed or was cancelled; in that case there is no zoom. The created
        /// points are not added to pg.Points() here.
        /// </summary>
        public static bool AddCogoPointsToPointGroup(this PointGroup pg, List<CogoPoint> cgPoints, double scale = 1, string msg = "")
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            bool blockCreated = false;
            string pgName = pg.Name();
            if (string.IsNullOrEmpty(pgName))
                return blockCreated;

            string PointBlockName = Path.GetFileNameWithoutExtension(pg.FilePath) + "_" +
                Settings.PointGroupSettings.LabelStylesBlockSuffix[Settings.PointGroupSettings.LabelStyles.IndexOf(pg.LabelStyles().FirstOrDefault())];
            double blkScale = pg.Scale() != scale ? scale : pg.Scale();

            using (ProgressWindowService progress = new ProgressWindowService())
            {
                progress.UpdateText("Generating Point Blocks");

                // This overload inserts all references in a single transaction, so a cancel or an
                // exception rolls back every reference from this call.
                bool success = CreatePointBlock(cgPoints, PointBlockName, pgName, progress, blkScale);

                // Close runs before the window is disposed and before the failure return, so the
                // window is gone in both outcomes.
                progress.Close();

                if (!success)
                {
                    return success;
                }
            }

            // Zoom and Regen run only after a successful batch.
            var ext = pg.Extents3d();

            ed.Zoom(ext);

            doc.Editor.Regen();

            return true;
        }

        /// <summary>
        /// Creates numbered point blocks at points taken from a user selection. Prompts in order
        /// for a starting number, a description and the objects; cancelling either prompt, an empty
        /// selection, or a block that cannot be defined returns false. Every point shares the
        /// description, and the created points are appended to the group's point list.
        /// </summary>
        public static bool AddPointBySelection(this PointGroup pg)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            string pgName = pg.Name();
            if (string.IsNullOrEmpty(pgName))
                return false;

            // IndexOf gives -1 when the group's first label style is not in the settings list,
            // including when FirstOrDefault returns the default because the group has none; the
            // method stops here rather than indexing the suffix list with -1.
            int labelStyleIdx = Settings.PointGroupSettings.LabelStyles.IndexOf(pg.LabelStyles().FirstOrDefault());
            if (labelStyleIdx < 0)
                return false;

            string PointBlockName = Path.GetFileNameWithoutExtension(pg.FilePath) + "_" + Settings.PointGroupSettings.LabelStylesBlockSuffix[labelStyleIdx];

            PromptIntegerOptions pio = new PromptIntegerOptions("\nEnter the starting index:");
            // The default starting number continues from the current point count, e.g. a group
            // with 12 points offers 13; pressing Enter accepts it.
            pio.DefaultValue = pg.Points().Count + 1;
            pio.UseDefaultValue = true;

            PromptIntegerResult ptIntRes = ed.GetInteger(pio);
            if (ptIntRes.Status == PromptStatus.Cancel)
            {
                return false;
            }
            int startIdx;
            startIdx = ptIntRes.Value;

            PromptStringOptions pso = new PromptStringOptions("\nEnter description");
            pso.DefaultValue = "STA";
            pso.AllowSpaces = true;
            PromptResult descRes = ed.GetString(pso);
            if (descRes.Status == PromptStatus.Cancel)
                return false;
            string desc = descRes.StringResult;

            PromptSelectionOptions selectOps = new PromptSelectionOptions()
            {
                MessageForAdding = "Select the required objects"
            };
            // Value is null when the selection prompt does not succeed, and this check turns that
            // into a false return.
            SelectionSet ss = ed.GetSelection(selectOps).Value;
            if (ss == null)
                return false;

            List<Point3d> pts = ss.GetPoints();

            // An empty point list ends the method before the block definition is checked or
            // imported; the definition is then ensured so the batch creator below finds it.
            if (pts.Count == 0)
                return false;
            else if (!definePointBlockInCurrentDoc(PointBlockName))
                return false;

            List<CogoPoint> cgPts = new List<CogoPoint>();
            for (int i = 0; i < pts.Count; i++)
            {
                Point3d pt = pts[i];
                // Example: startIdx 5 and three points give point numbers "5", "6", "7" in list
                // order.
                int idIdx = startIdx + i;
                CogoPoint cgP = new CogoPoint(pt.X, pt.Y, pt.Z);
                cgP.PointNumber = idIdx.ToString();
                cgP.Descr = desc;
                cgPts.Add(cgP);
            }

            bool cancelled;
            using (ProgressWindowService progress = new ProgressWindowService())
            {
                progress.UpdateText("Generating Point Blocks");
                // CreatePointBlocks returns an empty list when cancelled, so AddRange then adds
                // nothing and the drawing keeps no new references.
                List<CogoPoint> newPGObj = CreatePointBlocks(cgPts, PointBlockName, pgName, progress, pg.Scale());
                pg.Points().AddRange(newPGObj);
                // The flag is read before Close so it reflects the batch just run.
                cancelled = progress.IsCancellationRequested;
                progress.Close();
            }

            ed.WriteMessage(cancelled ? "\nPoint creation cancelled." :
                string.Format("\nCreated {0} points in {1}", cgPts.Count, pgName));
            return !cancelled;
        }

        /// <summary>
        /// Validates a target point group name: false for a null or empty name, false with a
        /// command-line message when the name is not among the point group manager's
        /// PointGroupNames, otherwise true.
        /// </summary>
        public static bool AddPointsinPointGroup(List<Point3d> points, string PointGroupName, string desc)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            bool success = false;

            if (string.IsNullOrEmpty(PointGroupName))
                return success;

            if (!EntryPoint.pgmVM.PointGroupNames.Contains(PointGroupName))
            {
                ed.WriteMessage(" - {0} - Unable to find point group, skipping ...", PointGroupName);
                return success;
            }

            success = true;
            return success;
        }

        /// <summary>
        /// Shows the polyline point options dialog modally and reads its settings (start index,
        /// interval, elevation mode and value, centroid option, description). Points are then
        /// extracted from the 2D and 3D polylines separately, and each list goes to
        /// AddPointsinPointGroup with the group name and description.
        /// </summary>
        public static void AddPointsFromPolylinesInPointGroup(List<Polyline> pls, List<Polyline3d> pl3ds, string pgName)
        {
            PolylinePointsAdderView w = new PolylinePointsAdderView();
            w.ShowDialog();
            PolylinePointAdder_VM vm = w.ViewModel;
            var v = ExtractPointsFromPolylines(pls, vm.plPointGenStartIdx, vm.plPointGenInterval, vm.PlPointGenIsCustomElevation, vm.PlPointGenElevation, vm.PlPointGenAddCenter);
            // The 3D extraction opens its own document lock and transaction, nested inside the
            // caller's transaction when reached from AddPointsFromEntitiesToPointGroup.
            var v2 = ExtractPointsFrom3dPolylines(pl3ds, vm.plPointGenStartIdx, vm.plPointGenInterval, vm.PlPointGenIsCustomElevation, vm.PlPointGenIsMaxElevation, vm.PlPointGenIsMinElevation, vm.PlPointGenElevation);
            var success = PointAdder.AddPointsinPointGroup(v, pgName, vm.PlPointGenDesc);
            var success2 = PointAdder.AddPointsinPointGroup(v2, pgName, vm.PlPointGenDesc);
        }

        /// <summary>
        /// Samples every interval-th vertex of each lightweight polyline, starting at vertex
        /// startIdx, e.g. startIdx 0 and interval 2 on a 5-vertex polyline give vertices 0, 2, 4.
        /// With addCenter, one point at the area centroid follows each polyline's vertex points.
        /// Output is grouped polyline by polyline.
        /// </summary>
        public static List<Point3d> ExtractPointsFromPolylines(List<Polyline> pls, int startIdx, int interval, bool isCustomEl, double elevation, bool addCenter)
        {
            List<Point3d> points3dDataCollection = new List<Point3d>();
            foreach (Polyline pl in pls)
            {
                // Every point of one lightweight polyline gets this single elevation, either the
                // polyline's own or the custom value.
                double el = isCustomEl ? elevation : pl.Elevation;

                // interval must be positive for i to advance; a startIdx at or past
                // NumberOfVertices gives no vertex points for that polyline, though the centroid
                // is still added when requested.
                for (int i = startIdx; i < pl.NumberOfVertices; i += interval)
                {
                    var pt = pl.GetPoint3dAt((int)i);
                    points3dDataCollection.Add(new Point3d(pt.X, pt.Y, el));
                }

                if (addCenter)
                {
                    // Computed from vertex positions only; see GetCentroid.
                    var v2d = GetCentroid(pl);
                    points3dDataCollection.Add(new Point3d(v2d.X, v2d.Y, el));
                }
            }
            return points3dDataCollection;
        }

        /// <summary>
        /// Samples 3D polyline vertices by counting them in iteration order and taking those at
        /// startIdx, startIdx + interval, and so on, e.g. startIdx 1 and interval 3 take vertices
        /// 1, 4, 7. Points keep their own Z unless custom, maximum or minimum elevation is chosen;
        /// then every point of that polyline gets one shared elevation.
        /// </summary>
        public static List<Point3d> ExtractPointsFrom3dPolylines(List<Polyline3d> pls, int startIdx, int interval, bool isCustomEl, bool isMaxEl, bool isMinEl, double elevation)
        {
            List<Point3d> points3dDataCollection = new List<Point3d>();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            using (var @lock = doc.LockDocument())
            {
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    foreach (var pl3d in pls)
                    {
                        var elevations = new List<double>();
                        var dic = new List<Point3d>();

                        int i = startIdx;
                        int j = 0;
                        // j counts every enumerated vertex id and i holds the next index to take;
                        // a negative startIdx never matches, so that polyline then contributes no
                        // points.
                        foreach (ObjectId vId in pl3d)
                        {
                            if (j == i)
                            {
                                var p3dv = tr.GetObject(vId, OpenMode.ForRead) as
                                    PolylineVertex3d;
                                // An id that does not open as PolylineVertex3d still uses up its
                                // sampling slot, since i advances regardless.
                                if (p3dv != null)
                                {
                                    dic.Add(p3dv.Position);
                                    elevations.Add(p3dv.Position.Z);
                                }
                                i += interval;
                            }

                            j++;
                        }

                        // Custom elevation takes priority over max, and max over min. When no
                        // vertex of the polyline was sampled, Max and Min give 0, which no point
                        // then uses.
                        double el = isCustomEl ? elevation :
                            isMaxEl ? elevations.DefaultIfEmpty().Max() :
                            isMinEl ? elevations.DefaultIfEmpty().Min() : 0;

                        // Max and Min are taken per polyline, so two polylines in one call can end
                        // up at different elevations.
                        foreach (Point3d p3d in dic)
                        {
                            if (isCustomEl || isMaxEl || isMinEl)
                                points3dDataCollection.Add(new Point3d(p3d.X, p3d.Y, el));
                            else
                                points3dDataCollection.Add(new Point3d(p3d.X, p3d.Y, p3d.Z));
                        }
                    }
                }
            }
            return points3dDataCollection;
        }

        /// <summary>
        /// Area centroid of the closed outline through the vertices, by the shoelace formula. Each
        /// edge adds the cross term A = x_i*y_next - x_next*y_i to twice the area and weights its
        /// coordinate sums by A; the modulo wraps the last vertex back to the first. Example:
        /// square (0,0),(2,0),(2,2),(0,2) gives A terms 0, 4, 4, 0, area 4, Cx = 24/24 = 1, Cy =
        /// 24/24 = 1, so (1,1). Bulges are not read, so arc segments count as straight.
        /// </summary>
        public static Point2d GetCentroid(Polyline poly)
        {
            double Ax = 0.0;
            double Cx = 0.0;
            double Cy = 0.0;
            for (int n = poly.NumberOfVertices, i = 0; i < n; i++)
            {
                Point2d curVertex = poly.GetPoint2dAt(i);
                Point2d nextVertex = poly.GetPoint2dAt((i + 1) % n);
                double A = curVertex.X * nextVertex.Y - nextVertex.X * curVertex.Y;
                Ax += A;
                Cx += (curVertex.X + nextVertex.X) * A;
                Cy += (curVertex.Y + nextVertex.Y) * A;
            }
            Ax *= 0.5;
            // A zero signed area, as with fewer than three vertices or collinear ones, divides by
            // zero and yields NaN or infinity. The sign of Ax cancels between numerator and
            // denominator, so clockwise and counter-clockwise outlines give the same point.
            Cx /= 6.0 * Ax;
            Cy /= 6.0 * Ax;
            return new Point2d(Cx, Cy);
        }

        /// <summary>
        /// Inserts one uniformly scaled reference of the named block at p in the current space,
        /// with one attribute per attribute definition, and tags it with an Xrecord holding pgName,
        /// pid and desc. Returns a CogoPoint with p's coordinates, pid and desc. The block must
        /// already be defined: the block table indexer throws for a missing name, and this overload
        /// does not import.
        /// </summary>
        public static CogoPoint CreatePointBlock(Point3d p, string PointBlockName, string desc, string pid, string pgName, double scale)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            CogoPoint cogoP = null;

            using (DocumentLock loc = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Access the block table to check for the named block
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[PointBlockName], OpenMode.ForRead);

                    // create block reference at the passed point
                    var o = new BlockReference(p, btr.ObjectId);

                    // set scale factors based on the point group's scale
                    o.ScaleFactors = new Scale3d(scale);

                    BlockTableRecord ms = (BlockTableRecord)tr.GetObject(
                                                  db.CurrentSpaceId, OpenMode.ForWrite);
                    ms.AppendEntity(o);

                    // The reference has to be in the database before attributes are appended to it
                    // and before its extension dictionary can be created.
                    tr.AddNewlyCreatedDBObject(o, true);

                    foreach (ObjectId id in btr)
                    {
                        if (id.ObjectClass == RXObject.GetClass(typeof(AttributeDefinition)))
                        {
                            var attDef = (AttributeDefinition)tr.GetObject(id, OpenMode.ForRead);
                            var attrib = new AttributeReference();
                            // SetAttributeFromBlock places the attribute through the reference's
                            // transform, so its position, rotation and scale follow the inserted
                            // block.
                            attrib.SetAttributeFromBlock(attDef, o.BlockTransform);
                            // Tags not matched below keep the definition's default text; matching
                            // ignores case through ToUpper.
                            attrib.TextString = attDef.TextString;
                            switch (attDef.Tag.ToUpper())
                            {
                                case "PID":
                                    attrib.TextString = pid;
                                    break;
                                case "DESC":
                                    attrib.TextString = desc;
                                    break;
                                case "EL":
                                    // Invariant culture fixes the separators whatever the machine
                                    // locale, e.g. 1234.5 becomes "1,234.50".
                                    attrib.TextString = p.Z.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                    break;
                                case "ELEVATION":
                                    attrib.TextString = "SHOT " + p.X.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                    break;
                                case "ELEV":
                                    attrib.TextString = "ELEV " + p.Y.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                    break;
                            }
                            o.AttributeCollection.AppendAttribute(attrib);
                            tr.AddNewlyCreatedDBObject(attrib, true);
                        }
                    }

                    // Create a new Cogo Point
                    cogoP = new CogoPoint(p.X, p.Y, p.Z);
                    cogoP.PointNumber = pid;
                    cogoP.Descr = desc;

                    if (o.ExtensionDictionary.IsNull)
                        o.CreateExtensionDictionary();

                    DBDictionary blkDict = tr.GetObject(o.ExtensionDictionary, OpenMode.ForWrite)
                         as DBDictionary;

                    blkDict.ThrowIfNull();

                    // The Xrecord is stored under the PointGroupEntryName key, so a reference
                    // already holding that entry has its data overwritten rather than duplicated.
                    // Data order is group name, point number, description, and any reader of the
                    // record must use that order.
                    string blockDefinitionFile = Settings.PointGroupSettings.PointGroupEntryName;
                    if (blkDict.Contains(blockDefinitionFile))
                    {
                        Xrecord x = (Xrecord)tr.GetObject(blkDict.GetAt(blockDefinitionFile), OpenMode.ForWrite);

                        x.Data = new ResultBuffer(
                            new TypedValue((int)DxfCode.Text, pgName),
                            new TypedValue((int)DxfCode.Text, cogoP.PointNumber),
                            new TypedValue((int)DxfCode.Text, cogoP.Descr));
                    }
                    else
                    {
                        Xrecord x = new Xrecord();
                        x.Data = new ResultBuffer(
                            new TypedValue((int)DxfCode.Text, pgName),
                            new TypedValue((int)DxfCode.Text, cogoP.PointNumber),
                            new TypedValue((int)DxfCode.Text, cogoP.Descr));

                        blkDict.SetAt(blockDefinitionFile, x);
                        tr.AddNewlyCreatedDBObject(x, true);
                    }

                    tr.Commit();
                }
            }
            return cogoP;
        }

        /// <summary>
        /// Batch version: ensures the definition, then inserts one scaled, attributed, tagged
        /// reference per CogoPoint in a single transaction. Returns true only when every point was
        /// inserted and committed. A cancel through the progress window or any exception aborts the
        /// transaction so no reference from this call remains; if the definition is still missing,
        /// the block table lookup throws inside the try and the method returns false.
        /// </summary>
        public static bool CreatePointBlock(List<CogoPoint> points, string PointBlockName, string PointGroupName, ProgressWindowService progress, double scale = 1)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            int count = points.Count;
            int done = 0;

            definePointBlockInCurrentDoc(PointBlockName);

            using (DocumentLock loc = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                        BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[PointBlockName], OpenMode.ForRead);
                        BlockTableRecord ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

                        foreach (CogoPoint cgp in points)
                        {
                            // Checked once per point before inserting it; a cancel arriving after
                            // the last point is not seen and the batch commits.
                            if (progress.IsCancellationRequested)
                            {
                                ed.WriteMessage("\nPoint block creation cancelled.");
                                tr.Abort();
                                return false;
                            }

                            Point3d p = new Point3d(cgp.Easting, cgp.Northing, cgp.Elevation);
                            var o = new BlockReference(p, btr.ObjectId);
                            o.ScaleFactors = new Scale3d(scale);
                            ms.AppendEntity(o);
                            tr.AddNewlyCreatedDBObject(o, true);

                            foreach (ObjectId id in btr)
                            {
                                if (id.ObjectClass == RXObject.GetClass(typeof(AttributeDefinition)))
                                {
                                    var attDef = (AttributeDefinition)tr.GetObject(id, OpenMode.ForRead);
                                    var attrib = new AttributeReference();
                                    attrib.SetAttributeFromBlock(attDef, o.BlockTransform);
                                    switch (attDef.Tag.ToUpper())
                                    {
                                        case "PID":
                                            attrib.TextString = cgp.PointNumber;
                                            break;
                                        case "DESC":
                                            attrib.TextString = cgp.Descr;
                                            break;
                                        case "EL":
                                            attrib.TextString = cgp.Elevation.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                            break;
                                        case "ELEVATION":
                                            attrib.TextString = "SHOT " + cgp.Easting.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                            break;
                                        case "ELEV":
                                            attrib.TextString = "ELEV " + cgp.Northing.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                            break;
                                    }
                                    o.AttributeCollection.AppendAttribute(attrib);
                                    tr.AddNewlyCreatedDBObject(attrib, true);
                                }
                            }

                            if (o.ExtensionDictionary.IsNull)
                                o.CreateExtensionDictionary();

                            DBDictionary blkDict = (DBDictionary)tr.GetObject(o.ExtensionDictionary, OpenMode.ForWrite);

                            blkDict.ThrowIfNull();

                            string blockDefinitionFile = Settings.PointGroupSettings.PointGroupEntryName;
                            ResultBuffer data = new ResultBuffer(
                                new TypedValue((int)DxfCode.Text, PointGroupName),
                                new TypedValue((int)DxfCode.Text, cgp.PointNumber),
                                new TypedValue((int)DxfCode.Text, cgp.Descr));

                            if (blkDict.Contains(blockDefinitionFile))
                            {
                                Xrecord x = (Xrecord)tr.GetObject(blkDict.GetAt(blockDefinitionFile), OpenMode.ForWrite);
                                x.Data = data;
                            }
                            else
                            {
                                Xrecord x = new Xrecord();
                                x.Data = data;
                                blkDict.SetAt(blockDefinitionFile, x);
                                tr.AddNewlyCreatedDBObject(x, true);
                            }

                            // the progress bar controller expects 0-100
                            done += 1;
                            // Example: done 3 of count 8 gives 3 / 8 * 100 = 37.5, truncated to
                            // 37; the last point gives 100. An empty list never enters the loop,
                            // so count 0 is never divided by.
                            progress.Progress = (int)((double)done / count * 100.0);
                            Application.UpdateScreen();
                            // Processes pending window messages between points so the user
                            // interface stays responsive while the loop runs.
                            System.Windows.Forms.Application.DoEvents();
                        }

                        tr.Commit();
                        return true;
                    }
                    catch (System.Exception ex)
                    {
                        // The exception is reported but not rethrown; the caller only sees false.
                        ed.WriteMessage("\nFailed to create point blocks: " + ex.Message);
                        tr.Abort();
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Single-point version driven by a CancellationToken: ensures the definition, inserts one
        /// reference at default scale (ScaleFactors is not set) with attributes and the group
        /// Xrecord, and returns a new CogoPoint copying the input's coordinates, number and
        /// description. A cancel before or during the attribute loop throws
        /// OperationCanceledException and the uncommitted transaction is disposed; a cancel seen at
        /// the end aborts and returns null.
        /// </summary>
        public static CogoPoint CreatePointBlock(CogoPoint cgp, string PointBlockName, string pgName, CancellationToken token)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            CogoPoint cogoP = null;

            definePointBlockInCurrentDoc(PointBlockName);

            using (DocumentLock loc = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    token.ThrowIfCancellationRequested();

                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[PointBlockName], OpenMode.ForRead);

                    Point3d p = new Point3d(cgp.Easting, cgp.Northing, cgp.Elevation);
                    var o = new BlockReference(p, btr.ObjectId);

                    BlockTableRecord ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                    ms.AppendEntity(o);
                    tr.AddNewlyCreatedDBObject(o, true);

                    foreach (ObjectId id in btr)
                    {
                        token.ThrowIfCancellationRequested();
                        if (id.ObjectClass == RXObject.GetClass(typeof(AttributeDefinition)))
                        {
                            var attDef = (AttributeDefinition)tr.GetObject(id, OpenMode.ForRead);
                            var attrib = new AttributeReference();
                            attrib.SetAttributeFromBlock(attDef, o.BlockTransform);
                            attrib.TextString = attDef.TextString;
                            switch (attDef.Tag.ToUpper())
                            {
                                case "PID":
                                    attrib.TextString = cgp.PointNumber;
                                    break;
                                case "DESC":
                                    attrib.TextString = cgp.Descr;
                                    break;
                                case "EL":
                                    attrib.TextString = cgp.Elevation.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                    break;
                                case "ELEVATION":
                                    attrib.TextString = "SHOT " + cgp.Easting.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                    break;
                                case "ELEV":
                                    attrib.TextString = "ELEV " + cgp.Northing.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                    break;
                            }
                            o.AttributeCollection.AppendAttribute(attrib);
                            tr.AddNewlyCreatedDBObject(attrib, true);
                        }
                    }

                    // Create a new Cogo Point
                    cogoP = new CogoPoint(p.X, p.Y, p.Z);
                    cogoP.PointNumber = cgp.PointNumber;
                    cogoP.Descr = cgp.Descr;

                    if (o.ExtensionDictionary.IsNull)
                        o.CreateExtensionDictionary();

                    DBDictionary blkDict = (DBDictionary)tr.GetObject(o.ExtensionDictionary, OpenMode.ForWrite);

                    blkDict.ThrowIfNull();

                    string blockDefinitionFile = Settings.PointGroupSettings.PointGroupEntryName;
                    ResultBuffer data = new ResultBuffer(
                        new TypedValue((int)DxfCode.Text, pgName),
                        new TypedValue((int)DxfCode.Text, cogoP.PointNumber),
                        new TypedValue((int)DxfCode.Text, cogoP.Descr));

                    if (blkDict.Contains(blockDefinitionFile))
                    {
                        Xrecord x = (Xrecord)tr.GetObject(blkDict.GetAt(blockDefinitionFile), OpenMode.ForWrite);
                        x.Data = data;
                    }
                    else
                    {
                        Xrecord x = new Xrecord();
                        x.Data = data;
                        blkDict.SetAt(blockDefinitionFile, x);
                        tr.AddNewlyCreatedDBObject(x, true);
                    }

                    // This last check after all writes means a cancel arriving after the attribute
                    // loop still discards the reference.
                    if (token.IsCancellationRequested)
                    {
                        tr.Abort();
                        return null;
                    }

                    tr.Commit();
                }
            }
            return cogoP;
        }

        /// <summary>
        /// Batch version that returns the created points: an empty list if the block cannot be
        /// defined, otherwise one scaled, attributed, tagged reference per input point in one
        /// transaction and matching CogoPoint copies in input order. A cancel stops the loop at the
        /// next point and aborts the whole transaction, so a cancelled run keeps no points.
        /// </summary>
        public static List<CogoPoint> CreatePointBlocks(List<CogoPoint> cogoPoints, string PointBlockName, string pgName, ProgressWindowService progress, double scale)
        {
            Point3d p;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            var pointCollection = new List<CogoPoint>();

            if (!definePointBlockInCurrentDoc(PointBlockName))
                return pointCollection;

            using (DocumentLock loc = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Access the block table to check for the named block
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[PointBlockName], OpenMode.ForRead);
                    BlockTableRecord ms =
                            (BlockTableRecord)tr.GetObject(
                                db.CurrentSpaceId,
                                OpenMode.ForWrite
                            );

                    // Looked up once and compared by reference for every entity in the block
                    // definition.
                    RXClass attribclass = RXObject.GetClass(typeof(AttributeDefinition));

                    string blockDefinitionFile = Settings.PointGroupSettings.PointGroupEntryName;

                    for (int i = 0; i < cogoPoints.Count; i += 1)
                    {
                        if (progress.IsCancellationRequested)
                        {
                            break;
                        }
                        CogoPoint cgp = cogoPoints[i];
                        {
                            p = new Point3d(
                                cgp.Easting,
                                cgp.Northing,
                                cgp.Elevation);

                            var o = new BlockReference(p, btr.ObjectId);

                            o.ScaleFactors = new Scale3d(scale);
                            ms.AppendEntity(o);

                            tr.AddNewlyCreatedDBObject(o, true);
                            foreach (ObjectId id in btr)
                            {
                                if (id.ObjectClass == attribclass)
                                {
                                    var attDef = (AttributeDefinition)tr.GetObject(id, OpenMode.ForRead);
                                    var attrib = new AttributeReference();
                                    attrib.SetAttributeFromBlock(attDef, o.BlockTransform);
                                    string text = attDef.Tag.ToUpper();
                                    switch (text)
                                    {
                                        case "PID":
                                            attrib.TextString = cgp.PointNumber;
                                            break;
                                        case "DESC":
                                            attrib.TextString = cgp.Descr;
                                            break;
                                        case "EL":
                                            attrib.TextString = cgp.Elevation.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                            break;
                                        case "ELEVATION":
                                            attrib.TextString = "SHOT " + cgp.Easting.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                            break;
                                        case "ELEV":
                                            attrib.TextString = "ELEV " + cgp.Northing.ToString("#,##0.00", CultureInfo.InvariantCulture);
                                            break;
                                        // Here tags outside the switch get the definition's text
                                        // set explicitly.
                                        default:
                                            attrib.TextString = attDef.TextString;
                                            break;
                                    }
                                    o.AttributeCollection.AppendAttribute(attrib);
                                    tr.AddNewlyCreatedDBObject(attrib, true);
                                }
                            }

                            if (o.ExtensionDictionary.IsNull)
                                o.CreateExtensionDictionary();

                            DBDictionary blkDict = (DBDictionary)tr.GetObject(o.ExtensionDictionary, OpenMode.ForWrite);

                            // The extension dictionary of a reference appended in this transaction
                            // has no entry yet, so a fresh Xrecord is always set under the entry
                            // name.
                            Xrecord x = new Xrecord();
                            x.Data = new ResultBuffer(
                                new TypedValue((int)DxfCode.Text, pgName),
                                new TypedValue((int)DxfCode.Text, cgp.PointNumber),
                                new TypedValue((int)DxfCode.Text, cgp.Descr));

                            blkDict.SetAt(blockDefinitionFile, x);
                            tr.AddNewlyCreatedDBObject(x, true);

                            // Create a new Cogo Point
                            CogoPoint cogoP = new CogoPoint(p.X, p.Y, p.Z);
                            cogoP.PointNumber = cgp.PointNumber;
                            cogoP.Descr = cgp.Descr;

                            pointCollection.Add(cogoP);
                            // the progress bar controller expects 0-100
                            if (progress != null)
                            {
                                // Example: i = 1 of 4 points gives 2 * 100 / 4 = 50; the last
                                // point gives 100.
                                int temp = (int)((i + 1) * 100.0 / cogoPoints.Count);
                                progress.Progress = temp;
                            }
                        }
                    }

                    // Checked again after the loop because a break leaves partly inserted
                    // references in the transaction; aborting removes them.
                    if (progress.IsCancellationRequested)
                    {
                        tr.Abort();
                        return new List<CogoPoint>();
                    }
                    else
                        tr.Commit();
                }
            }
            return pointCollection;
        }

        /// <summary>
        /// Copies the named block definition from a drawing file into the active drawing. The file
        /// is read into a side database, the block's id found there, and WblockCloneObjects clones
        /// it into the current block table with DuplicateRecordCloning.Replace, so an existing
        /// definition of the same name is replaced. Returns true on success; false with a
        /// command-line message when the file is missing, the block is absent, or the platform
        /// throws while reading or cloning.
        /// </summary>
        public static bool ImportBlock(string sourceFilePath, string blockName)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            bool result = false;

            if (!File.Exists(sourceFilePath))
            {
                doc.Editor.WriteMessage("PointGroup Manager file not found.\n");

                return result;
            }

            // The side database is created with no default drawing content, since ReadDwgFile
            // fills it, and with no document of its own; disposing it after the clone releases the
            // source file.
            using (DocumentLock loc = doc.LockDocument())
            {
                // Create a temporary database to load the source file into
                using (Database sourceDb = new Database(false, true))
                {
                    // The file is read with read sharing, code page conversion allowed and an
                    // empty password.
                    try
                    {
                        // Read and parse the source drawing
                        sourceDb.ReadDwgFile(sourceFilePath, FileShare.Read, true, "");

                        ObjectId srcBlkId = ObjectId.Null;

                        using (Transaction tr = sourceDb.TransactionManager.StartTransaction())
                        {
                            BlockTable bt =
                              (BlockTable)tr.GetObject(
                                sourceDb.BlockTableId,
                                OpenMode.ForRead
                              );

                            if (bt.Has(blockName))
                            {
                                srcBlkId = bt[blockName];
                            }
                            else
                            {
                                doc.Editor.WriteMessage("\nBlock " + blockName + " was not found. Import failed.");
                                // Returning here disposes the transaction without Commit; only the
                                // block table was read.
                                return result;
                            }
                            tr.Commit();
                        }

                        // Collection of the block definitions to clone into the current drawing
                        ObjectIdCollection blockIds = new ObjectIdCollection();
                        blockIds.Add(srcBlkId);

                        IdMapping mapping = new IdMapping();

                        // The clones are owned by this drawing's block table, and the final false
                        // has the id translation done within this call rather than deferred.
                        db.WblockCloneObjects(
                          blockIds,
                          db.BlockTableId,
                          mapping,
                          DuplicateRecordCloning.Replace,
                          false
                        );

                        // Notify the user after the successful import
                        doc.Editor.WriteMessage("\nBlock " + blockName + " imported.");

                        result = true;
                    }
                    catch (Teigha.Runtime.Exception)
                    {
                        // Only platform exceptions are caught here; any other exception type
                        // leaves the method.
                        doc.Editor.WriteMessage("Import failed.");

                        result = false;
                    }
                }
            }
            return result;
        }
    }
}
