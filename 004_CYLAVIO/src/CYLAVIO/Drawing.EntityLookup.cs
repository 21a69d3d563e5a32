/*
 * Provides helpers on the active drawing: creating or updating a named text style, fetching
 * entities by ObjectId in write, read or cloned form, reading the first pre-selected entity, and
 * collecting 3D faces crossed by a line or polyline. Each helper opens its own transaction on the
 * active document's database and commits before returning, so no state is kept between calls. Face
 * lookups use an editor crossing-polygon selection filtered to 3DFACE entities and then open the
 * hits in a transaction. convertToEleTri can then wrap such faces as ElementTriangle objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using CADApp = LanlaZa.ApplicationServices.Application;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using LanlaZa.Colors;
using LanlaZa.Geometry;
using LanlaZa.Runtime;
using LanlaZa.Windows.Forms;

using System.Windows.Forms;


using LanlaZa;
using LanlaZa.Interop;
using LanlaZa.DatabaseServices;


using System.Security.Cryptography;
using CYLAVIO.Models;
using CYLAVIO.Extensions;
using System.Drawing.Imaging;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// Returns the id of the style named ts.Name. It adds a new record when the table lacks
        /// that name and otherwise reuses the existing record. Either way, the font, scale, height
        /// and obliquing settings below are rewritten.
        /// </summary>
        public static ObjectId createTextStyle(TextStyleData ts)
        {
            Document doc = CADApp.DocumentManager.MdiActiveDocument;
            Database db = HostApplicationServices.WorkingDatabase;
            ObjectId prevId = ObjectId.Null;
            Editor ed = doc.Editor;
            // The document lock is needed because the text style table is modified; the lock and
            // the transaction are both disposed at the end of the using block.
            using (DocumentLock docLock = doc.LockDocument())
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                TextStyleTable tst = (TextStyleTable)trans.GetObject(
                                                       db.TextStyleTableId, OpenMode.ForWrite);

                TextStyleTableRecord tstr;
                if (tst.Has(ts.Name) == false)
                {
                    tst.UpgradeOpen();

                    TextStyleTableRecord newTextStyle = new TextStyleTableRecord();
                    newTextStyle.Name = ts.Name;

                    tstr = newTextStyle;

                    // Add returns the new record's id, which becomes the return value;
                    // AddNewlyCreatedDBObject then registers the record with the transaction so
                    // Commit keeps it.
                    prevId = tst.Add(tstr);
                    trans.AddNewlyCreatedDBObject(tstr, true);
                } //end if
                else
                {
                    // For an existing name the record is opened for write, so the settings below
                    // overwrite its previous values.
                    prevId = tst[ts.Name];
                    tstr = (TextStyleTableRecord)trans.GetObject(prevId, OpenMode.ForWrite);
                }
                try
                {
                    // An unrecognised font file makes the descriptor assignment throw, so the
                    // style falls back to the simplex.shx shape font shipped with the CYLAVIO
                    // textures instead of failing the whole call.
                    tstr.Font = new Teigha.GraphicsInterface.FontDescriptor(ts.FontFile, ts.IsBold, ts.IsItalic,
                                                        0, 0);
                }
                catch //font file not recognized
                {
                    tstr.FileName = "simplex.shx";
                }

                // A TextSize of 0 gives the style no fixed height, so each text object supplies
                // its own; width factor 1 and obliquing angle 0 keep text upright and unstretched.
                tstr.XScale = 1;
                tstr.TextSize = 0;
                tstr.ObliquingAngle = 0;

                trans.Commit();
            }

            return prevId;
        }

        /// <summary>
        /// Opens the id read-only and returns the entity after the transaction commits; any entity
        /// type is accepted, not only xlines.
        /// </summary>
        public static Entity getXLineEntity(ObjectId id)
        {
            Database db = CADApp.DocumentManager.MdiActiveDocument.Database;

            Entity le;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                le = (Entity)tr.GetObject(id, OpenMode.ForRead);

                tr.Commit();
            } //end using

            return le;
        }


        /// <summary>
        /// Returns the in-memory copy made by Clone rather than the database-resident object, so
        /// editing the result does not change the drawing unless the copy is added to it.
        /// </summary>
        public static Entity getCloneEntity(ObjectId id)
        {
            Database db = CADApp.DocumentManager.MdiActiveDocument.Database;

            Entity le;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Entity tempEnt = (Entity)tr.GetObject(id, OpenMode.ForRead);
                le = tempEnt.Clone() as Entity;

                tr.Commit();
            } //end using

            return le;
        }

        /// <summary>
        /// Tries write access first. If that open throws a Teigha runtime exception, it retries the
        /// same id read-only. Exceptions of other types propagate to the caller.
        /// </summary>
        public static Entity getEntity(ObjectId id)
        {
            Database db = CADApp.DocumentManager.MdiActiveDocument.Database;

            Entity le;

            try
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    le = (Entity)tr.GetObject(id, OpenMode.ForWrite);

                    tr.Commit();
                } //end using
            }
            catch (Teigha.Runtime.Exception)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    le = (Entity)tr.GetObject(id, OpenMode.ForRead);

                    tr.Commit();
                } //end using
            }

            return le;
        }

        public static ObjectId GetSelectedEntity()
        {
            Document doc = CADApp.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            // SelectImplied reads the selection made before the command ran. When several objects
            // are selected, only the first id is returned; ObjectId.Null means there was no
            // selection.
            PromptSelectionResult selRes = ed.SelectImplied();
            if (selRes.Status == PromptStatus.OK)
            {
                return selRes.Value.GetObjectIds()[0];
            }
            return ObjectId.Null;
        }

        /// <summary>
        /// Returns the ids of 3D faces crossed by a polygon through the polyline's vertices,
        /// keeping only faces whose layer name equals tinName exactly.
        /// </summary>
        static public ObjectIdCollection getFacesAlongPolylineIDs(Polyline l, string tinName)
        {
            Document doc = CADApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            ObjectIdCollection faceIDs = new ObjectIdCollection();
            List<Face> faces = new List<Face>();

            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.Start, "3DFACE") };

            var filter = new SelectionFilter(tvs);

            Point3dCollection ptCol = new Point3dCollection();
            // The freshly allocated collection is replaced by the one returned by the
            // getPoint3dCollection extension on the polyline.
            ptCol = l.getPoint3dCollection();

            // Any status other than OK, such as a selection that found nothing, returns the empty
            // collection.
            PromptSelectionResult psr = ed.SelectCrossingPolygon(ptCol, filter);

            if (psr.Status != PromptStatus.OK)
                return faceIDs;


            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject so in psr.Value)
                {
                    (string layer, double xc, double yc) = getFaceLayerLocation(so.ObjectId, acTrans);
                    // getFaceLayerLocation also yields centre coordinates, which are ignored here;
                    // only the layer decides inclusion.
                    if (tinName==layer)
                        faceIDs.Add(so.ObjectId);
                }
                acTrans.Commit();

                return faceIDs;

            } //end tr
        }

        /// <summary>
        /// The selection polygon is built from only the polyline's start and end points, so
        /// intermediate vertices do not shape it, and hits are returned whatever their layer.
        /// </summary>
        static public List<Face> getFacesAlongPolyline(Polyline l)
        {
            Document doc = CADApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            List<Teigha.DatabaseServices.Face> faces = new List<Face>();

            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.Start, "3DFACE") };

            var filter = new SelectionFilter(tvs);

            Point3dCollection ptCol = new Point3dCollection();

            ptCol.Add(l.StartPoint);
            ptCol.Add(l.EndPoint);
            PromptSelectionResult psr = ed.SelectCrossingPolygon(ptCol, filter);

            if (psr.Status != PromptStatus.OK)
                return faces;


            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject so in psr.Value)
                {
                    // The cast to Face matches the 3DFACE filter; each face is opened for write.
                    faces.Add((Face)acTrans.GetObject(so.ObjectId, OpenMode.ForWrite));
                }
                acTrans.Commit();


                return faces;

            } //end tr
        }

        /// <summary>
        /// Performs the same selection as the polyline overload, with the line's two endpoints
        /// forming the polygon.
        /// </summary>
        static public List<Face> getFacesAlongPolyline(Line l)
        {
            Document doc = CADApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            List<Teigha.DatabaseServices.Face> faces = new List<Face>();
            
            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.Start, "3DFACE") };
            SelectionFilter filter = new SelectionFilter(tvs);

            Point3dCollection ptCol = new Point3dCollection();
            ptCol.Add(l.StartPoint);
            ptCol.Add(l.EndPoint);
            
            PromptSelectionResult psr = ed.SelectCrossingPolygon(ptCol, filter); 

            if (psr.Status != PromptStatus.OK)
                return faces;


            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject so in psr.Value)
                {
                    faces.Add((Face)acTrans.GetObject(so.ObjectId, OpenMode.ForWrite));
                }
                acTrans.Commit();
                return faces;

            } //end tr

        }


        /// <summary>
        /// Wraps each face in an ElementTriangle with a second argument of 0, preserving input
        /// order; an empty list gives an empty result.
        /// </summary>
        static public List<ElementTriangle> convertToEleTri(List<Face> faces)
        {
            List<ElementTriangle> EleTris = new List<ElementTriangle>();
            foreach (Face face in faces)
            {
                EleTris.Add(new ElementTriangle(face, 0));
            }
            return EleTris;
        }



    }//end class
}
