/*
 * Extension methods on ObjectIdCollection that run batch operations over the referenced drawing
 * objects: toggling visibility, merging their bounding boxes, gathering them into a new named
 * group, erasing them, and turning Face entities into TriFace models or Face copies. Each method
 * starts its own transaction, walks the ids in collection order and commits before returning. Most
 * methods work on the active document's database and hold its document lock while they run, while
 * getListOfTRIs uses the working database and getListOfTRIsWithIndices and getListOfFaces take no
 * lock.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Extensions
{
    //This class contains methods to ObjectIdCollection [Table Collection for ICAD]
    public static class ObjectIdCollectionExtensions
    {
        //Change visibility
        public static void changeVisibility(this ObjectIdCollection ids)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // Looking the document up by the active document's database yields the active document
            // itself, whose lock is taken next.
            Document acDoc = Application.DocumentManager.GetDocument(
                                   Application.DocumentManager.MdiActiveDocument.Database);
            using (DocumentLock doclock = acDoc.LockDocument())
            {
                using (Transaction acTrans =
                          db.TransactionManager.StartTransaction())
                {

                    foreach (ObjectId id in ids)
                    {
                        Teigha.DatabaseServices.Entity ent = acTrans.GetObject(id,
                                                                       OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                        // The entity is opened for read and then upgraded, since Visible can only
                        // be set on an object open for write.
                        ent.UpgradeOpen();
                        // Each entity is flipped on its own, so a mixed set stays mixed: one
                        // visible and one hidden entity become hidden and visible.
                        ent.Visible = ent.Visible == true ? false : true;
                    }
                    // Without Commit, disposing the transaction would abort and every toggle would
                    // be lost.
                    acTrans.Commit();
                }
            }
        }
        #region Geometry
        //Finds the minimum and maximum coordinates of the entity objects
        public static Extents3d getExtents(this ObjectIdCollection ids)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Document acDoc = Application.DocumentManager.GetDocument(
                                   Application.DocumentManager.MdiActiveDocument.Database);
            Extents3d extent = new Extents3d();
            // The first entity's box seeds the result, so the starting value of extent plays no
            // part in the union once any id is present.
            bool first = true;
            using (DocumentLock doclock = acDoc.LockDocument())
            {
                using (Transaction acTrans =
                          db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId id in ids)
                    {
                        Teigha.DatabaseServices.Entity ent = acTrans.GetObject(id,
                                                                       OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                        if (first)
                        {
                            extent = ent.GeometricExtents;
                            first = false;
                        }
                        else
                        {
                            // AddExtents grows the box to cover both, e.g. (0,0,0)-(1,1,0) merged
                            // with (2,2,0)-(3,3,0) gives (0,0,0)-(3,3,0).
                            extent.AddExtents(ent.GeometricExtents);
                        }
                    }
                    acTrans.Commit();
                }
            }
            // With an empty collection the loop never runs and the default-constructed Extents3d
            // is returned unchanged.
            return extent;
        }
        #endregion

        public static ObjectId createGroup(this ObjectIdCollection ids, string GroupName)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Document acDoc = Application.DocumentManager.GetDocument(
                                   Application.DocumentManager.MdiActiveDocument.Database);
            ObjectId grpId = ObjectId.Null;
            using (DocumentLock doclock = acDoc.LockDocument())
            {
                using (Transaction acTrans =
                          db.TransactionManager.StartTransaction())
                {
                    BlockTable blockTable = (BlockTable)acTrans.GetObject(
                                             db.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord ms =
                           (BlockTableRecord)acTrans.GetObject(
                                             blockTable[BlockTableRecord.ModelSpace],
                                             OpenMode.ForWrite);

                    DBDictionary groupDict = (DBDictionary)acTrans.GetObject(
                                                    db.GroupDictionaryId, 
                                                    OpenMode.ForRead);

                    Group group = new Group(GroupName, false);

                    // add the new group to the group dictionary
                    groupDict.UpgradeOpen();
                    // SetAt stores the group under GroupName in the drawing's group dictionary,
                    // which makes it part of the database.
                    groupDict.SetAt(GroupName, group);

                    // Registering the new group with the transaction ties it to the commit below.
                    acTrans.AddNewlyCreatedDBObject(group, true);
                    // Members are added only after the group is in the database, starting at
                    // position 0 in the order the ids are enumerated.
                    group.InsertAt(0, ids);
                    // The id is read before Commit, while the group is still open in this
                    // transaction, and is what the caller gets back.
                    grpId = group.ObjectId;

                    acTrans.Commit();
                }
            }
            return grpId;
        }

        /// <summary>
        /// tol is passed unchanged to each TriFace constructor, and its default of 0 applies when
        /// the caller gives none.
        /// </summary>
        public static List<TriFace> getListOfTRIs(this ObjectIdCollection ids, double tol = 0)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            List<TriFace> tris = new List<TriFace>();
            var doc = Application.DocumentManager.MdiActiveDocument;
            // Both branches build the list the same way; the document lock is taken only when an
            // active document exists to lock.
            if (doc != null)
            {
                Document acDoc = doc;
                using (DocumentLock doclock = acDoc.LockDocument())
                {
                    using (Transaction acTrans = db.TransactionManager.StartTransaction())
                    {

                        BlockTable blockTable = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                        BlockTableRecord ms = (BlockTableRecord)acTrans.GetObject(
                                             blockTable[BlockTableRecord.ModelSpace],
                                             OpenMode.ForWrite);

                        foreach (ObjectId id in ids)
                        {
                            // The direct cast throws InvalidCastException if an id does not refer
                            // to a Face, which aborts the whole call.
                            Face f = (Face)acTrans.GetObject(id, OpenMode.ForRead);
                            TriFace tri = new TriFace(f, tol);
                            // The source id is stored on each TriFace so later code can refer back
                            // to the drawing entity it came from.
                            tri.FaceId = id;
                            tris.Add(tri);
                        }
                        acTrans.Commit();
                    }
                }
            }
            else
            {
                using (Transaction acTrans = db.TransactionManager.StartTransaction())
                {

                    BlockTable blockTable = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord ms = (BlockTableRecord)acTrans.GetObject(
                                         blockTable[BlockTableRecord.ModelSpace],
                                         OpenMode.ForWrite);

                    foreach (ObjectId id in ids)
                    {
                        // Same conversion as the locked branch, run with no document lock because
                        // no active document exists.
                        Face f = (Face)acTrans.GetObject(id, OpenMode.ForRead);
                        TriFace tri = new TriFace(f, tol);
                        tri.FaceId = id;
                        tris.Add(tri);
                    }
                    acTrans.Commit();
                }
            }
            return tris;
        }

        public static List<TriFace> getListOfTRIsWithIndices(this ObjectIdCollection ids)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            List<TriFace> tris = new List<TriFace>();
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {

                BlockTable blockTable = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord ms = (BlockTableRecord)acTrans.GetObject(
                                     blockTable[BlockTableRecord.ModelSpace],
                                     OpenMode.ForWrite);

                foreach (ObjectId id in ids)
                {
                    Face f = (Face)acTrans.GetObject(id, OpenMode.ForRead);
                    TriFace tri = new TriFace(f);
                    tri.FaceId = id;
                    // The face's xdata under the TIN application name is read as an array of typed
                    // values.
                    TypedValue[] rb = tri.FaceId.getXdata(CYLAVIO.Settings.XdataApps.xDataTinApp).AsArray();
                    // The entry at index 13, the fourteenth value, holds the index text, so each
                    // face's xdata must carry at least fourteen values or this line throws.
                    string index = rb[13].Value.ToString();
                    // setIndices receives the text exactly as stored, with no parsing done here.
                    tri.setIndices(index);
                    tris.Add(tri);
                }
                acTrans.Commit();
            }
            return tris;
        }

        public static List<Face> eraseAll(this ObjectIdCollection ids)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            List<Face> tris = new List<Face>();
            Document acDoc = Application.DocumentManager.GetDocument(
                                   Application.DocumentManager.MdiActiveDocument.Database);
            using (DocumentLock doclock = acDoc.LockDocument())
            {
                using (Transaction acTrans =
                          db.TransactionManager.StartTransaction())
                {

                    BlockTable blockTable = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord ms = (BlockTableRecord)acTrans.GetObject(
                                         blockTable[BlockTableRecord.ModelSpace],
                                         OpenMode.ForWrite);

                    foreach (ObjectId id in ids)
                    {
                        // Entities are opened straight for write because Erase changes them.
                        Entity ent = acTrans.GetObject(id, OpenMode.ForWrite) as Teigha.DatabaseServices.Entity;
                        // Erase marks the entity erased; the change becomes permanent only when
                        // the transaction commits.
                        ent.Erase();
                    }
                    acTrans.Commit();
                }
            }
            // Nothing is ever added to this list, so callers always receive an empty list.
            return tris;
        }

        /// <summary>
        /// Returns copies of the Face objects opened in this transaction, so they stay readable
        /// after it has been disposed.
        /// </summary>
        public static List<Face> getListOfFaces(this ObjectIdCollection ids)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            List<Face> tris = new List<Face>();
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {

                BlockTable blockTable = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord ms = (BlockTableRecord)acTrans.GetObject(
                                     blockTable[BlockTableRecord.ModelSpace],
                                     OpenMode.ForWrite);

                foreach (ObjectId id in ids)
                {
                    Face f = (Face)acTrans.GetObject(id, OpenMode.ForRead);
                    // The clones are added in the same order as the ids, so position i in the
                    // result matches the i-th id.
                    tris.Add((Face)f.Clone());
                }
                acTrans.Commit();
            }
            return tris;
        }
    }
}
