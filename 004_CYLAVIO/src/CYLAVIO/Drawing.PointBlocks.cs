/*
 * Creates entities in the active document's model space, each method inside its own transaction.
 * One method turns NetTopologySuite coordinates into point entities; the other two insert
 * references to a named block at the positions of given DBPoints. Every method commits and returns
 * the combined extents of what it added. insertBlocksAtPoints shows progress as it goes, while
 * insertSymbolsAtPoints instead tags each reference with extended data under the CARTO_SYM
 * application name.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

using LanlaZa.ApplicationServices;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.GraphicsSystem;
using Teigha.Colors;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// Z is dropped, so a coordinate (3, 4, 7) becomes a point at (3, 4, 0). An empty list adds
        /// nothing and returns an Extents3d that AddPoint never widened.
        /// </summary>
        public static Extents3d drawNtsCoordinate(List<Coordinate> coords)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Extents3d extents = new Extents3d();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead, false);
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite, false);

                foreach (Coordinate coord in coords)
                {
                    DBPoint dBPoint = new DBPoint(new Point3d(coord.X, coord.Y, 0));
                    // The extents grow from the point positions directly, without reading the
                    // entities' geometry.
                    extents.AddPoint(dBPoint.Position);
                    ObjectId oid = btr.AppendEntity(dBPoint);
                    tr.AddNewlyCreatedDBObject(dBPoint, true);
                }
                tr.Commit();
            }
            return extents;
        }

        /// <summary>
        /// The DBPoints are only read for their positions and are never added to the database. Each
        /// reference gets scale 1 and rotation 0.
        /// </summary>
        public static Extents3d insertBlocksAtPoints(List<DBPoint> pnts, string blockName)
        {
            Extents3d extents = new Extents3d();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite, false);
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite, false);
                // The block table indexer needs a block definition that already exists under
                // blockName.
                BlockTableRecord bTR = (BlockTableRecord)tr.GetObject(bt[blockName], OpenMode.ForWrite, false);

                ProgressMeter pm = new ProgressMeter();
                pm.SetLimit(pnts.Count);
                pm.Start("Inserting block references.");

                foreach (DBPoint pnt in pnts)
                {
                    BlockReference bRef = new BlockReference(pnt.Position, bTR.ObjectId);
                    bRef.ScaleFactors = new Scale3d(1);
                    bRef.Rotation = 0;

                    // The extents come from the reference's geometry at unit scale, read before it
                    // is appended.
                    extents.AddExtents(bRef.GeometricExtents);

                    ObjectId oid = btr.AppendEntity(bRef);

                    tr.AddNewlyCreatedDBObject(bRef, true);
                    pm.MeterProgress();
                    // Lets the host process window messages so the progress meter can redraw
                    // during long loops.
                    System.Windows.Forms.Application.DoEvents();
                }
                tr.Commit();
                // If an exception occurs inside the loop, both Commit and Stop are skipped, and
                // disposing the transaction discards every reference inserted so far.
                pm.Stop();
            }
            return extents;
        }

        public static Extents3d insertSymbolsAtPoints(List<DBPoint> pnts, string blockName)
        {
            Extents3d extents = new Extents3d();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite, false);
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite, false);
                BlockTableRecord bTR = (BlockTableRecord)tr.GetObject(bt[blockName], OpenMode.ForWrite, false);

                foreach (DBPoint pnt in pnts)
                {
                    BlockReference bRef = new BlockReference(pnt.Position, bTR.ObjectId);
                    bRef.ScaleFactors = new Scale3d(1);
                    bRef.Rotation = 0;

                    ObjectId oid = btr.AppendEntity(bRef);

                    tr.AddNewlyCreatedDBObject(bRef, true);

                    // Unlike insertBlocksAtPoints, the extents are read after the reference has
                    // joined the database.
                    extents.AddExtents(bRef.GeometricExtents);

                    ResultBuffer rb = new ResultBuffer();
                    rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.CARTO_SYM));
                    // The name, X scale and rotation in radians are joined, each followed by a
                    // space. For block "TREE" this stores "TREE 1 0 ".
                    rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, string.Concat(new string[] { blockName, " ", bRef.ScaleFactors.X.ToString(), " ", bRef.Rotation.ToString(), " " })));
                    bRef.XData = rb;
                }
                tr.Commit();
            }
            return extents;
        }
    }
}
