/*
 * Creates hatch entities bounded by one existing curve and writes polylines into model space, each
 * call opening its own document lock and transaction on the active document. The three hatch
 * builders follow the same sequence: open the owning block for write, build the hatch, append it
 * to the block and register it with the transaction, make it associative, add the boundary loop by
 * object id, evaluate it and commit. They differ in the owning block and in where pattern, scale,
 * colour, angle and layer come from. GetEdgeInformation is a standalone helper that turns polyline
 * segments into matching curve and edge-type collections.
 */
using System;
using LanlaZa.DatabaseServices;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using DA = LanlaZa.DatabaseServices;
using Base = Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using Teigha.Colors;
using Teigha.Runtime;

using i_Transaction = Teigha.DatabaseServices.Transaction;
using i_OpenMode = Teigha.DatabaseServices.OpenMode;
using i_Point3d = Teigha.Geometry.Point3d;
using System.Security.Cryptography;
using CYLAVIO.Models.Carto;


namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// Hatches the boundary oid in the current space (paper or model, whichever is active) with
        /// a predefined pattern at a fixed scale of 5 and the given colour index and layer. The id
        /// of the new hatch is not returned, so callers cannot reach it through this overload.
        /// </summary>
        public static void createHatch(ObjectId oid, bool visibility, int colorIndex, string Layer)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Base.Database db = document.Database;
            Editor ed = document.Editor;

            ObjectId hatchId;
            // The document lock is required because the active document's database is modified; it
            // is released only after the transaction has committed.
            using (DocumentLock docLock = document.LockDocument())
            {
                //start transaction
                using (Teigha.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord cs = trans.GetObject(db.CurrentSpaceId, Teigha.DatabaseServices.OpenMode.ForWrite) as BlockTableRecord;
                    Teigha.DatabaseServices.ObjectIdCollection objids = new Teigha.DatabaseServices.ObjectIdCollection();
                    Teigha.DatabaseServices.ObjectIdCollection obboundary = new Teigha.DatabaseServices.ObjectIdCollection();
                    // The boundary is passed by object id, so oid must already be a
                    // database-resident closed curve; the loop is built from it below.
                    obboundary.Add(oid);
                    //Create a new hatch
                    Hatch hat = new Hatch();

                    hat.Normal = new Teigha.Geometry.Vector3d(0.0, 0.0, 1.0);
                    hat.Elevation = 0.0;
                    hat.PatternScale = 5.0;
                    // The predefined pattern name is the decimal text of the red component of the
                    // colour built from LightPink.
                    hat.SetHatchPattern(Teigha.DatabaseServices.HatchPatternType.PreDefined, Color.FromColor(System.Drawing.Color.LightPink).Red.ToString());
                    hat.ColorIndex = colorIndex;


                    hat.Layer = Layer;
                    // The hatch is appended and registered before being made associative and given
                    // its loop, so that it already has an ObjectId when it is linked to the
                    // boundary.
                    ObjectId hatchobject =   cs.AppendEntity(hat);
                    trans.AddNewlyCreatedDBObject(hat, true);
                    // Make hatch associative to its path boundary
                    hat.Associative=true;
                    //Add a hatch loop
                    hat.AppendLoop(HatchLoopTypes.Outermost, obboundary);

                    //Bounder formation
                    hat.EvaluateHatch(true);

                    //Make hatch invisible/visible
                    if (visibility == (false))
                        hat.Visible = (false);
                    hatchId = hat.ObjectId;
                    trans.Commit();
                }
            }

        }

        /// <summary>
        /// Same sequence as the overload above, but the hatch always goes into model space and
        /// takes its pattern, scale, colour and angle from htch; no layer is set, so the hatch
        /// keeps the default layer of a new entity. Returns the new hatch's id.
        /// </summary>
        public static ObjectId createHatch(ObjectId oid, bool visibility, HatchEntry htch)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Base.Database db = document.Database;
            Editor ed = document.Editor;

            ObjectId hatchId;
            using (DocumentLock docLock = document.LockDocument())
            {
                //start transaction
                using (Teigha.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord cs = trans.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), Teigha.DatabaseServices.OpenMode.ForWrite) as BlockTableRecord;
                    Teigha.DatabaseServices.ObjectIdCollection objids = new Teigha.DatabaseServices.ObjectIdCollection();
                    Teigha.DatabaseServices.ObjectIdCollection obboundary = new Teigha.DatabaseServices.ObjectIdCollection();
                    obboundary.Add(oid);
                    //Create a new hatch
                    Hatch hat = new Hatch();

                    hat.Normal = new Teigha.Geometry.Vector3d(0.0, 0.0, 1.0);
                    hat.Elevation = 0.0;
                    hat.PatternScale = (htch.scale);
                    hat.SetHatchPattern(Teigha.DatabaseServices.HatchPatternType.PreDefined, (htch.HatchName));
                    hat.Color = (htch.drawingColor);
                    hat.PatternAngle = (htch.angle);
                    // Append and register first, so the associative link and the id-based loop
                    // below refer to a hatch that is already in the database.
                    ObjectId hatchobject = cs.AppendEntity(hat);
                    trans.AddNewlyCreatedDBObject(hat, true);
                    // Make hatch associative to its path boundary
                    hat.Associative = true;
                    //Add a hatch loop
                    hat.AppendLoop(HatchLoopTypes.Outermost, obboundary);

                    //Bounder formation
                    hat.EvaluateHatch(true);

                    //Make hatch invisible/visible
                    if (visibility == (false))
                        hat.Visible = (false);

                    hatchId = hat.ObjectId;
                    trans.Commit();
                }
            }

            return hatchId;
        }

        /// <summary>
        /// Builds a hatch inside the block btrId, with pl as its boundary, so pl must already be in
        /// the database. Optional xdata is attached, and pattern type, name, colour, angle and
        /// layer all come from htch. The Hatch object is returned rather than its id.
        /// </summary>
        public static Teigha.DatabaseServices.Hatch createHatchInLegend(Teigha.DatabaseServices.Polyline pl, bool visibility, HatchEntry htch, Teigha.DatabaseServices.ObjectId btrId, ResultBuffer rb = null)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Base.Database db = document.Database;
            Editor ed = document.Editor;

            ObjectId hatchId;
            Hatch hat;
            using (DocumentLock docLock = document.LockDocument())
            {
                //start transaction
                using (Teigha.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord cs1 = trans.GetObject(btrId, Teigha.DatabaseServices.OpenMode.ForWrite) as BlockTableRecord;

                    Teigha.DatabaseServices.ObjectIdCollection objids = new Teigha.DatabaseServices.ObjectIdCollection();
                    Teigha.DatabaseServices.ObjectIdCollection obboundary = new Teigha.DatabaseServices.ObjectIdCollection();
                    obboundary.Add(pl.ObjectId);
                    //Create a new hatch
                    hat = new Hatch();


                    hat.Normal = new Teigha.Geometry.Vector3d(0.0, 0.0, 1.0);
                    hat.Elevation = 0.0;
                    hat.PatternScale = (htch.scale);

                    // Xdata is attached only when a buffer is supplied; null leaves the hatch
                    // without xdata.
                    if (!(rb == null))
                    {
                        hat.XData = (rb);
                    }
                    cs1.AppendEntity(hat);
                    trans.AddNewlyCreatedDBObject(hat, true);
                    // The pattern is set after the hatch is in the database. If the engine rejects
                    // the name, a second attempt is made with a suffix appended. If that attempt
                    // also throws, the exception leaves the method before Commit, and disposing
                    // the transaction rolls back the whole hatch.
                    try
                    {
                        hat.SetHatchPattern(htch.patternType, (htch.HatchName));
                    }
                    catch (Teigha.Runtime.Exception ec)
                    {
                        hat.SetHatchPattern(htch.patternType, (htch.HatchName) + (Color.FromColor(System.Drawing.Color.LightPink).Red.ToString()));

                    }
                    hat.Color = (htch.drawingColor);
                    hat.PatternAngle = (htch.angle);
                    // htch.layer must be non-null; the named layer is expected to exist in the
                    // drawing.
                    hat.Layer = (htch.layer.LayerName);
                    // Make hatch associative to its path boundary
                    hat.Associative = true;
                    //Add a hatch loop
                    hatchId = hat.ObjectId;
                    // The loop is appended after pattern, colour and layer are set. EvaluateHatch
                    // then computes the fill inside the boundary; a hidden hatch is still
                    // evaluated.
                    hat.AppendLoop(HatchLoopTypes.Outermost, obboundary);

                    //Bounder formation
                    hat.EvaluateHatch(true);
                    //Make hatch invisible/visible
                    if ((visibility == (false)))
                        hat.Visible = (false);
                    trans.Commit();
                }
            }

            return hat;
        }
        /// <summary>
        /// Appends to the caller's collections one curve per line or arc segment of pline, plus a
        /// matching edge-type code at the same index, so the two stay parallel and can be used for
        /// a hatch loop. Existing contents of both collections are kept.
        /// </summary>
        public static void GetEdgeInformation(Teigha.DatabaseServices.Polyline pline, ref Teigha.Geometry.Curve2dCollection plCurves, ref Teigha.Geometry.IntegerCollection edgeTypes)
        {
            // The loop runs over the vertex count. In a closed polyline, the segment from the last
            // vertex back to the first is included.
            int cCurves = pline.NumberOfVertices;

            for (int ii = 0; ii < cCurves; ii += 1)
            {
                SegmentType nType = pline.GetSegmentType(ii);

                if (nType == SegmentType.Arc)
                {
                    plCurves.Add(pline.GetArcSegment2dAt(ii));

                    // Parsing the enum's own name back into the enum gives the same value as
                    // HatchEdgeType.CircularArc, so the code added is that member's integer.
                    edgeTypes.Add((int)(HatchEdgeType)Enum.Parse(typeof(HatchEdgeType), HatchEdgeType.CircularArc.ToString()));

                    continue;
                }
                if (nType == SegmentType.Line)
                {
                    plCurves.Add(pline.GetLineSegment2dAt(ii));
                    edgeTypes.Add((int)(HatchEdgeType)Enum.Parse(typeof(HatchEdgeType), HatchEdgeType.Line.ToString()));
                    continue;
                }
                // Coincident, point and empty segments add nothing to either collection. For
                // example, a four-vertex closed polyline with one zero-length edge yields three
                // curves and three codes.
                if (nType == SegmentType.Coincident)
                    continue;
                if (nType == SegmentType.Point)
                    continue;
                if (nType == SegmentType.Empty)
                    continue;

            }

        }
        /// <summary>
        /// Adds an in-memory polyline to model space of the working database and commits it. pl
        /// must not already belong to a database.
        /// </summary>
        public static void drawPolyline(Teigha.DatabaseServices.Polyline pl)
        {
            Teigha.DatabaseServices.ObjectIdCollection objids = new Teigha.DatabaseServices.ObjectIdCollection();
            LanlaZa.ApplicationServices.Document document = Application.DocumentManager.MdiActiveDocument;
            Teigha.DatabaseServices.Database database = HostApplicationServices.WorkingDatabase;

            using (DocumentLock docLock = document.LockDocument())
            {
                // The transaction is created outside a using block and disposed in finally; if
                // anything throws before Commit, that disposal rolls back the append.
                Teigha.DatabaseServices.Transaction trans = database.TransactionManager.StartTransaction();

                try
                {
                    Teigha.DatabaseServices.BlockTable bt = trans.GetObject(database.BlockTableId,
                                    OpenMode.ForWrite)
                                    as Teigha.DatabaseServices.BlockTable;

                    // Model space is looked up by name through the block table.
                    Teigha.DatabaseServices.BlockTableRecord cs =
                        trans.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace],
                        OpenMode.ForWrite)
                        as Teigha.DatabaseServices.BlockTableRecord;
                    cs.AppendEntity(pl);
                    trans.AddNewlyCreatedDBObject(pl, true);

                    int cnum = objids.Add(pl.ObjectId);

                    trans.Commit();
                }

                finally
                {
                    if (trans != null)
                    {
                        trans.Dispose();
                    }
                }
            }
        }
    }
}
