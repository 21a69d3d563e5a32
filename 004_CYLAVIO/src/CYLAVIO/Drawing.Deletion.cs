/*
 * Erases entities from, and adds entities to, the working drawing's model space, each method in
 * its own short transaction. Every method opens a transaction, opens the block table and model
 * space for write, does its work, commits, and disposes the transaction in a finally block, so an
 * exception skips the commit and the uncommitted changes are discarded. flashNodes and
 * UnFlashNodes work as a pair: flashNodes draws small circles tagged with "CAD2SM" extended data
 * at chosen polyline vertices and returns their ids, and UnFlashNodes erases the tagged entities
 * among the ids it is given. drawNtsLineStringsPolylines turns NetTopologySuite line strings into
 * polylines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GeoJSON.Net.Geometry;
using LanlaZa.EditorInput;
using System.Security.Cryptography;
using LanlaZa.ApplicationServices;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Operation.Polygonize;
using static CYLAVIO.Drawing;
using NetTopologySuite.Triangulate.Polygon;
using NetTopologySuite.Triangulate.QuadEdge;
using NetTopologySuite.Operation.Linemerge;
using System.Windows.Interop;
using QRCoder;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Windows.Media.Media3D;
using Teigha.Colors;

namespace CYLAVIO
{
    public partial class Drawing
    {
        #region Delete

        /// <summary>
        /// Erases a polyline object the caller already holds, erasing it directly rather than
        /// reopening it through this transaction.
        /// </summary>
        public static void deletePolyline(Teigha.DatabaseServices.Polyline pl)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            Transaction acTrans = db.TransactionManager.StartTransaction();

            try
            {
                BlockTable blkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord blkTblRec = (BlockTableRecord)acTrans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                pl.Erase(true);
                acTrans.Commit();
            }
            finally
            {
                if (acTrans != null) acTrans.Dispose();
            }
        }
        public static void deletePolyline(Teigha.DatabaseServices.ObjectId id)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            Transaction acTrans = db.TransactionManager.StartTransaction();

            try
            {
                BlockTable blkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord blkTblRec = (BlockTableRecord)acTrans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                // The cast assumes id refers to a polyline; any other entity type throws here
                // before the commit, so nothing is erased.
                Teigha.DatabaseServices.Polyline line = (Teigha.DatabaseServices.Polyline)acTrans.GetObject(id, OpenMode.ForWrite);
                line.UpgradeOpen();
                line.Erase(true);
                acTrans.Commit();
            }
            finally
            {
                if (acTrans != null)
                {
                    acTrans.Dispose();
                }
            }
        }
        /// <summary>
        /// Erases every polyline in the array inside one transaction; an empty array just commits
        /// with no change.
        /// </summary>
        public static void deletePolyline(Teigha.DatabaseServices.Polyline[] polys)
        {
            Database db = HostApplicationServices.WorkingDatabase;

            Transaction acTrans = db.TransactionManager.StartTransaction();

            try
            {
                BlockTable blkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord blkTblRec = (BlockTableRecord)acTrans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                for (int i = 0; i < polys.Length; i++)
                {
                    polys[i].Erase(true);
                }
                acTrans.Commit();
            }
            finally
            {
                if (acTrans != null)
                {
                    acTrans.Dispose();
                }
            }
        }
        /// <summary>
        /// Same work as the array overload but for a List, under the separately spelled name
        /// deletePolyLine, so callers must use that exact casing.
        /// </summary>
        public static void deletePolyLine(List<Teigha.DatabaseServices.Polyline> polys)
        {
            Database db = HostApplicationServices.WorkingDatabase;

            Transaction acTrans = db.TransactionManager.StartTransaction();

            try
            {
                BlockTable blkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord blkTblRec = (BlockTableRecord)acTrans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                for (int i = 0; i < polys.Count; i++)
                {
                    polys[i].Erase(true);
                }
                acTrans.Commit();
            }
            finally
            {
                if (acTrans != null)
                {
                    acTrans.Dispose();
                }
            }
        }
        /// <summary>
        /// Erases any entity by id, with no type restriction beyond Entity, for callers that do not
        /// know whether the object is a polyline.
        /// </summary>
        public static void deleteEntity(Teigha.DatabaseServices.ObjectId id)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            Transaction acTrans = db.TransactionManager.StartTransaction();

            try
            {
                BlockTable blkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord blkTblRec = (BlockTableRecord)acTrans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                Teigha.DatabaseServices.Entity clickedEntity = (Teigha.DatabaseServices.Entity)acTrans.GetObject(id, OpenMode.ForWrite);
                clickedEntity.UpgradeOpen();
                clickedEntity.Erase(true);
                acTrans.Commit();
            }
            finally
            {
                if (acTrans != null)
                {
                    acTrans.Dispose();
                }
            }
        }
        /// <summary>
        /// Erases only the entities in objs that carry "CAD2SM" extended data, so passing the
        /// collection returned by flashNodes removes exactly those marker circles; untagged
        /// entities are opened for write but left in place.
        /// </summary>
        public static void UnFlashNodes(ObjectIdCollection objs)
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            Transaction acTrans = db.TransactionManager.StartTransaction();
            try
            {
                BlockTable blkTbl = acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord blkTblRec = acTrans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite)
                                                        as BlockTableRecord;
                foreach (ObjectId id in objs)
                {
                    var ent = (Entity)acTrans.GetObject(id, OpenMode.ForWrite);
                    ent.UpgradeOpen();
                    // GetXDataForApplication returns null when the entity has no extended data
                    // registered under that application name.
                    if(ent.GetXDataForApplication("CAD2SM") != null)
                    {
                        ent.Erase();
                    }
                }
                acTrans.Commit();
            }
            finally
            {
                if (acTrans != null)
                {
                    acTrans.Dispose();
                }
            }
        }
        #endregion

        #region Create
        /// <summary>
        /// Parses data as space-separated tokens of the form "x:n", where only the text after the
        /// first colon is used as a vertex index; for "a:0 b:3" the indexes are 0 and 3, and a
        /// circle is drawn at each of those vertices. A token without a colon, an empty token from
        /// a doubled space, or a non-integer index throws before the transaction starts, so the
        /// drawing is left unchanged.
        /// </summary>
        public static ObjectIdCollection flashNodes(Teigha.DatabaseServices.Polyline pl, string data)
        {
            ObjectIdCollection nodes = new ObjectIdCollection();
            string[] parts = data.Split(new char[] { ' ' });
            var points = new List<int>();
            var result = new List<int>();
            foreach (var part in parts)
            {
                var pairs = part.Split(new char[] { ':' });
                result.Add(int.Parse(pairs[1]));
            }
            var nnodes = pl.NumberOfVertices;

            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            Transaction acTrans = db.TransactionManager.StartTransaction();
            try
            {
                BlockTable acBlkTbl = acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                RegAppTable acRegAppTbl = acTrans.GetObject(db.RegAppTableId, OpenMode.ForRead) as RegAppTable;
                // The application name must exist in the registered application table before
                // extended data naming it can be attached to an entity, so it is added once here
                // if absent.
                if (!acRegAppTbl.Has("CAD2SM"))
                {
                    acRegAppTbl.UpgradeOpen();
                    RegAppTableRecord acRegAppTblRec = new RegAppTableRecord();
                    acRegAppTblRec.Name = "CAD2SM";
                    acRegAppTbl.Add(acRegAppTblRec);
                    acTrans.AddNewlyCreatedDBObject(acRegAppTblRec, true);
                }
                foreach (var nidx in result)
                {
                    // An index outside the polyline's vertex range throws here; because the commit
                    // is then skipped, no circles from this call are kept.
                    var cp = pl.GetPoint3dAt(nidx);
                    Circle ac = new Circle();
                    ac.Center = cp;
                    // The radius is a fixed 1.0 drawing units, regardless of the polyline's size.
                    ac.Radius = 1.0;
                    acBlkTblRec.AppendEntity(ac);
                    acTrans.AddNewlyCreatedDBObject(ac, true);
                    // Extended data is attached after the circle is added to the database; it
                    // stores the application name and the vertex index as a 32-bit integer, so
                    // each circle records which vertex it marks.
                    ac.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "CAD2SM"),
                                                new TypedValue((int)DxfCode.ExtendedDataInteger32, nidx));
                    // The returned ids are the input UnFlashNodes expects for removing these
                    // markers.
                    nodes.Add(ac.ObjectId);
                }
                acTrans.Commit();
            }
            finally
            {
                if (acTrans != null)
                {
                    acTrans.Dispose();
                }
            }
            return nodes;
        }
        /// <summary>
        /// Each LineString becomes one new polyline with one vertex per coordinate; Z values are
        /// dropped, and bulge and widths are zero, so segments are straight and thin.
        /// </summary>
        public static void drawNtsLineStringsPolylines(List<NetTopologySuite.Geometries.LineString> lines)
        {
            Database db = HostApplicationServices.WorkingDatabase;

            Transaction acTrans = db.TransactionManager.StartTransaction();

            try
            {
                BlockTable blkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord blkTblRec = (BlockTableRecord)acTrans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                foreach (var line in lines)
                {
                    Teigha.DatabaseServices.Polyline acPoly = new Teigha.DatabaseServices.Polyline();
                    var pts = line.Coordinates;
                    for (int i = 0; i < pts.Length; i++)
                    {
                        var pt = pts[i];
                        // Inserting at the current vertex count appends, so the polyline keeps the
                        // line string's coordinate order; a ring whose last point repeats the
                        // first is drawn as an open polyline with a duplicated end vertex.
                        acPoly.AddVertexAt(acPoly.NumberOfVertices, new Teigha.Geometry.Point2d(pt.X, pt.Y), 0, 0, 0);
                    }
                    ObjectId acPolyId = blkTblRec.AppendEntity(acPoly);
                    acTrans.AddNewlyCreatedDBObject(acPoly, true);
                }
                acTrans.Commit();
            }
            finally
            {
                if (acTrans != null)
                {
                    acTrans.Dispose();
                }
            }
        }
    }

    #endregion
}
