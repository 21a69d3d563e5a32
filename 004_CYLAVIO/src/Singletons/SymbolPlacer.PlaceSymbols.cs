/*
 * Inserts a symbol block, obtained from a library and name through GetOrImportBlock, as block
 * references in the current space of the drawing. One method asks the user for a point, one takes
 * the point from the caller, and one places a copy at the position of every block reference and
 * point entity in the drawing. Each one opens a transaction, appends a reference with uniform
 * scale, rotation and extended data, and commits. The first two return the new reference's
 * ObjectId, or ObjectId.Null when nothing was placed.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Application = LanlaZa.ApplicationServices.Application;
using Document = LanlaZa.ApplicationServices.Document;
using CYLAVIO;
using CYLAVIO.Settings;
using CYLAVIO.Utility;
using System.Collections.Generic;
using System;


namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>
        /// Fügt den DWG-Block an einem vom Benutzer abgefragten Punkt ein
        /// </summary>
        public static ObjectId PlaceSymbolAtPrompt(string symbolLibrary, string symbolName, double scale, double rotation, ResultBuffer xData)
        {
            ObjectId insObj = ObjectId.Null;
            Database db = HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            PromptPointOptions opt = new PromptPointOptions("\n" + Res._auswclassLag_1_Punkts);
            // Any status other than OK, such as a cancelled prompt, skips all work, and the method
            // returns ObjectId.Null.
            PromptPointResult ppres = ed.GetPoint(opt);

            if (ppres.Status == PromptStatus.OK)
            {
                Point3d p = ppres.Value;

                string systemPath;
                // GetOrImportBlock returns ObjectId.Null when the block cannot be found or
                // imported; the path it hands back through systemPath is used in the message
                // below.
                ObjectId blkDef = GetOrImportBlock(db, symbolLibrary, symbolName, out systemPath);
                if (blkDef != ObjectId.Null)
                {
                    // If an exception occurs before Commit, Dispose ends the transaction without
                    // committing it, so the new reference is not kept.
                    Transaction tr = db.TransactionManager.StartTransaction();
                    try
                    {
                        BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead, false);
                        BlockTableRecord ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite, false);

                        // The reference goes into the current space, which can be model space or a
                        // paper space layout, and is scaled equally on all three axes.
                        BlockReference br = new BlockReference(p, blkDef);
                        br.ScaleFactors = new Scale3d(scale, scale, scale);
                        br.Rotation = rotation;
                        ms.AppendEntity(br);
                        tr.AddNewlyCreatedDBObject(br, true);
                        br.XData = xData;
                        // The ObjectId is valid once the entity is appended, so it can be returned
                        // after the transaction is disposed.
                        insObj = br.ObjectId;
                        tr.Commit();
                    }
                    finally
                    {
                        tr.Dispose();
                    }
                }
                else
                {
                    ed.WriteMessage("\n" + Res._cdr_blockname_nicht_gefundenE0076A7 + systemPath);
                }
            }

            return insObj;
        }

        /// <summary>
        /// Fügt den DWG-Block am übergebenen Punkt ein
        /// </summary>
        public static ObjectId PlaceSymbolAt(string symbolLibrary, string symbolName, Point3d insertPoint, double scale, double rotation, ResultBuffer xData)
        {
            ObjectId insObj = ObjectId.Null; Database db = HostApplicationServices.WorkingDatabase; Document doc = Application.DocumentManager.MdiActiveDocument; Editor ed = doc.Editor;

            string systemPath;
            // Same lookup as in PlaceSymbolAtPrompt; on failure the returned path is reported and
            // ObjectId.Null is returned.
            ObjectId blkDef = GetOrImportBlock(db, symbolLibrary, symbolName, out systemPath);
            if (blkDef != ObjectId.Null)
            {
                Transaction tr = db.TransactionManager.StartTransaction();
                try
                {
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead, false);
                    BlockTableRecord ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite, false);

                    BlockReference br = new BlockReference(insertPoint, blkDef);
                    br.ScaleFactors = new Scale3d(scale, scale, scale);
                    // Degrees become radians here, e.g. 90 becomes π/2, about 1.5708.
                    br.Rotation = rotation * Math.PI / 180.0;
                    ms.AppendEntity(br);
                    tr.AddNewlyCreatedDBObject(br, true);
                    // A null buffer leaves the reference without extended data.
                    if (xData != null) br.XData = xData;
                    insObj = br.ObjectId;
                    tr.Commit();
                }
                finally
                {
                    tr.Dispose();
                }
            }
            else
            {
                ed.WriteMessage("\n" + Res._cdr_blockname_nicht_gefundenE0076A7 + systemPath);
            }

            return insObj;
        }

        /// <summary>
        /// Fügt den DWG-Block an den Positionen der ausgewählten Blöcke und Punkte ein
        /// </summary>
        public static void PlaceSymbolsAtSelection(string symbolLibrary, string symbolName, double scale, double rotation = 0.0)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            List<Point3d> PointList = new List<Point3d>();

            // Matching entity type "*" inside the AND group accepts every entity type, so
            // SelectAll returns the whole drawing without prompting the user.
            TypedValue[] filList = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Operator, "<AND"),
                new TypedValue((int)DxfCode.Start, "*"),
                new TypedValue((int)DxfCode.Operator, "AND>")
            };

            PromptSelectionResult selRes = ed.SelectAll(new SelectionFilter(filList));
            if (selRes.Status == PromptStatus.OK)
            {
                // An empty selection only writes the message and places nothing.
                if (selRes.Value.Count == 0) ed.WriteMessage("\n" + "Die Auswahl ist leer.");
                else
                {
                    SelectionSet acSSet = selRes.Value;
                    string blockIndicator; ObjectId blkDef;
                    ResultBuffer nBuffer;

                    Transaction tr = db.TransactionManager.StartTransaction();
                    try
                    {
                        // Only block references and DBPoint entities contribute positions; all
                        // other entity types are skipped.
                        foreach (LanlaZa.EditorInput.SelectedObject acSSobj in acSSet)
                        {
                            Entity entity = (Entity)tr.GetObject(acSSobj.ObjectId, OpenMode.ForWrite);
                            if (entity is BlockReference)
                            {
                                var br = entity as BlockReference;
                                PointList.Add(br.Position);
                            }
                            else
                            {
                                var dbPoint = entity as DBPoint;
                                if (dbPoint != null) PointList.Add(dbPoint.Position);
                            }
                        }
                        // This first transaction only gathers insertion points; the new references
                        // are created in a separate transaction after the block definition is
                        // obtained.
                        tr.Commit();
                    }
                    finally { tr.Dispose(); }

                    // Unlike the other two methods, a failed lookup here writes no message; the
                    // method simply returns without placing anything.
                    blkDef = GetOrImportBlock(db, symbolLibrary, symbolName, out blockIndicator);
                    nBuffer = new ResultBuffer();
                    nBuffer.Add(new TypedValue(1001, XdataApps.carto_SYM_XDataAppName));
                    // The string joins name, scale and rotation with a fixed separator after each
                    // value; for name "A", scale 2 and rotation 90 it reads A, separator, 2,
                    // separator, 90, separator. ToString uses the current culture, so 0.5 may be
                    // written as "0,5".
                    nBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString,
                        symbolName + "新的" + scale.ToString() + "新的" + rotation.ToString() + "新的"));

                    if (blkDef != ObjectId.Null)
                    {
                        Transaction tr1 = db.TransactionManager.StartTransaction();
                        try
                        {
                            BlockTable bt = (BlockTable)tr1.GetObject(db.BlockTableId, OpenMode.ForRead, false);
                            BlockTableRecord ms = (BlockTableRecord)tr1.GetObject(db.CurrentSpaceId, OpenMode.ForWrite, false);

                            // If no block references or points were found, the loop adds nothing
                            // and the commit changes nothing.
                            foreach (Point3d point in PointList)
                            {
                                BlockReference blkRef = new BlockReference(point, blkDef);
                                blkRef.ScaleFactors = new Scale3d(scale, scale, scale);
                                // The rotation is given in degrees and turned into the radians
                                // the reference holds, as in PlaceSymbolAt; PlaceSymbolAtPrompt
                                // assigns it unchanged.
                                blkRef.Rotation = rotation * Math.PI / 180.0;
                                ObjectId id = ms.AppendEntity(blkRef);
                                tr1.AddNewlyCreatedDBObject(blkRef, true);
                                // The same buffer, with one registered application name and one
                                // string, is assigned to every reference placed in this call.
                                blkRef.XData = nBuffer;
                            }
                            tr1.Commit();
                        }
                        finally
                        {
                            tr1.Dispose();
                        }
                    }
                }
            }
        }
    }
}
