/*
 * Static helpers on the partial Drawing class read and edit a drawing database through Teigha
 * transactions. One reads a block reference's name, X scale and rotation in degrees into a
 * NorthArrowProp value. Others find, create or read the colour of layers, and two build hatches
 * whose outer loop is a given entity. EnsureLayer works inside the caller's transaction, while the
 * other methods start their own, and createLayer and createHatch lock the active document first.
 * Failures in HatchPolyLine, and Teigha errors in createLayer, are written to the active editor
 * instead of being thrown.
 */
using System;
using CYLAVIO.Properties;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// Reads the object at entId inside its own transaction, and the cast throws if it is not a
        /// BlockReference. Fields of the result not assigned here keep their default values.
        /// </summary>
        public static NorthArrowProp GetNorthArrowProp(ObjectId entId)
        {
            var tempName = "";
            NorthArrowProp result = default(NorthArrowProp);
            Database db = entId.Database;
            TransactionManager tm = db.TransactionManager;
            Transaction tr = tm.StartTransaction();
            using (tr)
            {
                var ent = (BlockReference)tr.GetObject(entId, OpenMode.ForRead);
                BlockTableRecord btr;
                Teigha.Geometry.Scale3d sc;
                if (!ent.IsNull())
                {
                    // Whether or not the name matches AppConstants.NORTH_BLOCK_NAME, the same
                    // three fields are copied; the matching branch also opens the block definition
                    // for read.
                    if (string.Equals(ent.Name, AppConstants.NORTH_BLOCK_NAME))
                    {
                        btr = tr.GetObject(ent.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                        tempName = ent.Name;
                        result.name = ent.Name;
                        sc = ent.ScaleFactors;
                        // Only the X scale factor is kept, so a reference scaled (2, 3, 1) reports
                        // 2.
                        result.scale = sc.X;
                        // Rotation is held in radians and converted to degrees here, so Math.PI /
                        // 2 becomes 90 and Math.PI becomes 180.
                        result.rotation = (ent.Rotation * 180 / Math.PI);
                    }
                    else
                    {
                        tempName = ent.Name;
                        result.name = ent.Name;
                        sc = ent.ScaleFactors;
                        result.scale = sc.X;
                        result.rotation = (ent.Rotation * 180 / Math.PI);
                    }
                }
                else
                {
                    tempName = ent.Name;
                    result.name = ent.Name;
                    sc = ent.ScaleFactors;
                    result.scale = sc.X;
                    result.rotation = (ent.Rotation * 180 / Math.PI);
                }
                // Every object in this transaction was opened for read, so committing leaves the
                // database unchanged.
                tr.Commit();
            }  
            return result;
        }
        /// <summary>
        /// Returns the ObjectId of the named layer, creating a bare layer with default properties
        /// when it is missing. The work happens in the caller's transaction, so a new layer is kept
        /// only if the caller commits.
        /// </summary>
        public static ObjectId EnsureLayer(string layerName, Database db, Transaction tr)
        {
            LayerTable layerTbl = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
            // The table is opened for read and upgraded to write only when a record must be added,
            // so lookups of existing layers leave it read-only.
            if (layerTbl.Has(layerName) == false)
            {
                layerTbl.UpgradeOpen();
                LayerTableRecord newLayerTblRcd = new LayerTableRecord();
                newLayerTblRcd.Name = layerName;
                LayerTableRecord layerRcd = newLayerTblRcd;
                ObjectId layerId = layerTbl.Add(layerRcd);
                // The new record is registered after Add so that the caller's transaction takes
                // ownership of it.
                tr.AddNewlyCreatedDBObject(layerRcd, true);
            }
            // The same indexer serves both paths, so an existing layer and a just-added one are
            // returned the same way.
            return layerTbl[layerName];
        }
        /// <summary>
        /// Returns the ACI colour index of the named layer in the working database. The layer must
        /// already exist, because it is looked up by name through the table indexer.
        /// </summary>
        public static int getLayerColorIndex(string layer)
        {
            var color = 256;
            Database dB = HostApplicationServices.WorkingDatabase;
            TransactionManager tr = dB.TransactionManager;
            Transaction t = tr.StartTransaction();
            using (t)
            {
                LayerTable lt = t.GetObject(dB.LayerTableId, OpenMode.ForRead) as LayerTable;
                LayerTableRecord layRec = t.GetObject(lt[layer], OpenMode.ForRead) as LayerTableRecord;
                // The starting value of 256 is replaced by the layer record's own index.
                color = layRec.Color.ColorIndex;
            }

            return color;
        }
        /// <summary>
        /// creates new AutoCAD layer with color
        /// </summary>
        /// <param name="layerName"></param>
        /// <param name="setCurrent"></param>
        /// <param name="colorIndex"></param>
        public static void createLayer(string layerName, bool setCurrent, short colorIndex)
        {
            // The database is taken from the same active document, so the lock and the transaction
            // apply to one drawing.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dB = Application.DocumentManager.MdiActiveDocument.Database;

            try
            {
                // The document lock is held for the whole transaction, because the layer table is
                // written and the current layer may change.
                using (DocumentLock docLock = doc.LockDocument())
                {
                    using (Transaction tr = dB.TransactionManager.StartTransaction())
                    {
                        LayerTable lt = tr.GetObject(dB.LayerTableId, OpenMode.ForWrite) as LayerTable;

                        // An existing layer is left as it is, so its colour is not changed to
                        // colorIndex, while setCurrent still applies to it.
                        if (lt.Has(layerName) == false)
                        {
                            using (LayerTableRecord ltr = new LayerTableRecord())
                            {
                                //set color
                                ltr.Color = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByAci, colorIndex);
                                ltr.Name = layerName;
                                lt.UpgradeOpen();
                                ObjectId layerId = lt.Add(ltr);
                                tr.AddNewlyCreatedDBObject(ltr, true);
                            }
                        }

                        if (setCurrent)
                        {
                            // Setting Clayer makes this layer, new or existing, the one that new
                            // entities are drawn on.
                            dB.Clayer = lt[layerName];
                        }

                        tr.Commit();
                    }
                }

            }
            catch (Teigha.Runtime.Exception ex)
            {
                // Only Teigha runtime errors are caught and written to the editor after the common
                // exception text from the resources; other exception types reach the caller.
                Editor ed = doc.Editor;
                ed.WriteMessage(Properties.Resources.Common_Exception + ex.Message);
            }

        }
        /// <summary>
        /// sets hatch properties and applies it to a polygon
        /// </summary>
        /// <param name="plineId"></param>
        /// <param name="colorIndex"></param>
        /// <param name="Layer"></param>
        public static void HatchPolyLine(ObjectId plineId, int colorIndex, string Layer)
        {
            // The validation failures thrown below are caught at the end and printed to the active
            // editor with their stack trace, so the caller receives no exception for them.
            try
            {

                if (plineId.IsNull)
                {
                    throw new Exception("The polyline id is null.");
                }

                // The class of the id is checked before any transaction starts, so an id that is
                // not a polyline fails without opening anything.
                if (!plineId.ObjectClass.IsDerivedFrom(Teigha.Runtime.RXObject.GetClass(typeof(Polyline))))
                    throw new Teigha.Runtime.Exception(Teigha.Runtime.ErrorStatus.WrongObjectType);
                    // The collection holds only the polyline and becomes the single outer boundary
                    // passed to AppendLoop.
                    ObjectIdCollection polyid = new ObjectIdCollection();
                polyid.Add(plineId);

                Database dB = plineId.Database;
                TransactionManager tr = dB.TransactionManager;
                Transaction t = tr.StartTransaction();
                using (t)
                {
                    var pLine = t.GetObject(plineId, OpenMode.ForWrite) as Polyline;
                    bool notClosed;
                    // A polyline is accepted when its Closed flag is set or its first and last
                    // points match.
                    if (!pLine.IsNull())
                    {
                        //the polyline must end where it starts
                        Point2d first = pLine.GetPoint2dAt(0);
                        // The last vertex has index NumberOfVertices - 1. A four-vertex outline
                        // running from (0,0) back to (0,0) has matching end points, so it is
                        // accepted even when Closed is false.
                        Point2d last = pLine.GetPoint2dAt(pLine.NumberOfVertices - 1);
                        notClosed = !pLine.Closed && !first.IsEqualTo(last);
                    }
                    else
                        notClosed = true;

                    if (notClosed)
                        throw new Exception("The polyline is not closed.");

                    // The hatch is placed in the block that owns the polyline, which need not be
                    // model space.
                    BlockTableRecord modelSpace = t.GetObject(pLine.BlockId, OpenMode.ForWrite) as BlockTableRecord;

                    // Define the new hatch
                    Hatch oHatch = new Hatch();
                    oHatch.SetHatchPattern(HatchPatternType.PreDefined, "LINEHATCH");

                    // Add the new object to the block table record and the transaction
                    ObjectId oHatchId = modelSpace.AppendEntity(oHatch);
                    // The hatch is made database-resident before associativity and the loop are
                    // set, so the boundary can refer to the polyline by its id.
                    t.AddNewlyCreatedDBObject(oHatch, true);

                    // Set up associativity (need to do this before appending loop).
                    oHatch.Associative = true;

                    // Appending the loops to the polyline
                    oHatch.AppendLoop(HatchLoopTypes.Outermost, polyid);

                    // Update the hatch so it appears in AutoCAD 
                    oHatch.EvaluateHatch(true);

                    // Colour and layer are assigned after evaluation, because the pattern geometry
                    // does not depend on them.
                    oHatch.ColorIndex = colorIndex;
                    oHatch.Layer = Layer;

                    t.Commit();
                }
            }
            catch (Exception e)
            {
                // The message goes to the active document's editor, which need not be the document
                // holding the polyline.
                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                ed.WriteMessage(e.Message + AppConstants.VBCRLF + e.StackTrace);
            }
        }
        /// <summary>
        /// Appends an evaluated hatch to model space. The objectIds collection is appended as the
        /// outer loop, and reassigning oid does not reach the caller since it is passed by
        /// value.
        /// </summary>
        public static void createHatch(ObjectId oid, bool visibility)
        {
            // oid is used as the boundary exactly as given, without the type and closure checks
            // that HatchPolyLine makes.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database dB = doc.Database;
            Editor ed = doc.Editor;
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Transaction tr = dB.TransactionManager.StartTransaction())
                {
                    // Open the current space for write.

                    ObjectId modelSpaceId = SymbolUtilityServices.GetBlockModelSpaceId(dB);
                    // The hatch always goes into model space of the active drawing, whatever space
                    // oid belongs to.
                    BlockTableRecord currSpace =
                      tr.GetObject(modelSpaceId, OpenMode.ForWrite) as BlockTableRecord;

                    //define objectIDs for list and polyline
                    ObjectIdCollection objectIds = new ObjectIdCollection();
                    ObjectIdCollection ObjIds = new ObjectIdCollection();
                    objectIds.Add(oid);

                    Hatch hat = new Hatch();
                    // A +Z normal with elevation 0 places the hatch in the world XY plane.
                    hat.Normal = new Teigha.Geometry.Vector3d(0.0, 0.0, 1.0);
                    hat.Elevation = 0;
                    hat.PatternScale = 1;
                    hat.SetHatchPattern(HatchPatternType.UserDefined, "LINEHATCH");
                    // Colour indices run 0 to 256; 256 takes the colour of the hatch's layer.
                    hat.ColorIndex = 256;
                    // The loop is built and evaluated before the hatch is appended, and the hatch
                    // is not associative, so later edits to the boundary do not update it.
                    hat.AppendLoop(HatchLoopTypes.Outermost, objectIds);
                    hat.EvaluateHatch(true);

                    ObjectId hatid = currSpace.AppendEntity(hat);
                    tr.AddNewlyCreatedDBObject(hat, true);

                    //set visibility of hatch.
                    if (visibility == false)
                        hat.Visible = false;

                    oid = hat.Id;

                    // The hatch is stored on commit even when visibility is false; it is only
                    // hidden.
                    tr.Commit();
                }
            }
        }

    }
}
