/*
 * Extension methods and a static helper for point groups in the active drawing. They compute a
 * flat bounding box from a group's points, find model-space block references tagged with a group
 * ID, and rewrite a group's stored name and description. The lookup and the update each lock the
 * active document and work inside one transaction. The lookup reads an Xrecord under each block
 * reference's extension dictionary, keyed by PointGroupSettings.PointGroupEntryName. The update
 * edits an Xrecord in the named objects dictionary, keyed by the group ID plus
 * PointGroupSettings.PointGroupSuffix. None of the methods calls another, so no call order is
 * required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.PointGroup;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.EditorInput;
using CYLAVIO.Settings;

//专门解决Point Group的问题

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        /// <summary>
        /// Builds a flat bounding box over the group's points, using Easting as X and Northing as Y
        /// with Z fixed at 0; for an empty group no point is added and the extents are returned as
        /// freshly constructed.
        /// </summary>
        public static Teigha.DatabaseServices.Extents3d getExtents(this PointGroup pg)
        {
            Teigha.DatabaseServices.Database database = HostApplicationServices.WorkingDatabase;
            Document document = Application.DocumentManager.MdiActiveDocument;

            Teigha.DatabaseServices.Extents3d ex3 = new Teigha.DatabaseServices.Extents3d();
            var points = pg.points;
            foreach (var point in points)
            {
                // Each AddPoint grows the box, e.g. points (10,5) and (2,8) give minimum (2,5,0)
                // and maximum (10,8,0).
                ex3.AddPoint(new Teigha.Geometry.Point3d(point.Easting, point.Northing, 0));
            }
            return ex3;

        }

        /// <summary>
        /// 从点群对象获取已经存在与Drawing中的Object id
        /// </summary>
        /// <param name="pg">点群对象对象</param>
        /// <returns>点群的Object ID</returns>
        public static List<ObjectId> GetObjectidCollection(this PointGroup pg)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor editor = doc.Editor;
            string entryName = PointGroupSettings.PointGroupEntryName;
            List<ObjectId> poids = new List<ObjectId>();
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                    // Walks every entity in model space; only block references pass the null check
                    // below, so other entity types are skipped.
                    using (BlockTableRecordEnumerator btre = btr.GetEnumerator())
                    {
                        while (btre.MoveNext())
                        {
                            var b = btre.Current;
                            Entity entity = trans.GetObject(b, OpenMode.ForRead) as Entity;
                            BlockReference br = entity as BlockReference;
                            if (br != null)
                            {
                                #region 获取扩展数据信息

                                var d = br.ExtensionDictionary;
                                // References without an extension dictionary, or whose dictionary
                                // lacks the settings entry, contribute nothing.
                                if (d != ObjectId.Null)
                                {
                                    var dbDict = (DBDictionary)trans.GetObject(br.ExtensionDictionary, OpenMode.ForRead);
                                    if (dbDict.Contains(entryName))
                                    {
                                        var xentryId = dbDict.GetAt(entryName);
                                        Xrecord xentry = (Xrecord)trans.GetObject(xentryId, OpenMode.ForRead);
                                        var reval = xentry.Data?.AsArray();
                                        // Null Data is skipped; only values whose DXF code is Text
                                        // and whose value is a string are compared with the group
                                        // ID.
                                        if (xentry.Data != null)//data有时为空
                                        {
                                            ResultBufferEnumerator enumerator = xentry.Data.GetEnumerator();
                                            while (enumerator.MoveNext())
                                            {
                                                var nextVal = enumerator.Current;
                                                string pgid = null;
                                                if (((DxfCode)nextVal.TypeCode == DxfCode.Text) && ((pgid = nextVal.Value as string) != null))
                                                {
                                                    // Membership is decided by exact, case-sensitive
                                                    // string equality; the id is added once per matching
                                                    // value, so a record holding the ID twice lists the
                                                    // reference twice.
                                                    if (pgid == pg.ID)
                                                    {
                                                        poids.Add(b);
                                                    }
                                                }

                                            }
                                        }
                                    }

                                }

                                #endregion
                            }
                        }
                    }
                    // Nothing is modified here, but the transaction is committed rather than left
                    // to be disposed uncommitted.
                    trans.Commit();
                }
            }
            return poids;
        }

        /// <summary>
        /// 更改点群的名称
        /// </summary>
        /// <param name="pgID">点群</param>
        /// <param name="newName">新名称</param>
        /// <param name="newDescription">新描述</param>
        public static void UpdatePointGroupNameAndDescription(string pgID ,string newName, string newDescription)
        {
            // Rewrites the group record in the named objects dictionary whose key is pgID followed
            // by PointGroupSettings.PointGroupSuffix; when that key is missing, the method commits
            // without changes.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor editor = doc.Editor;

            var entryName = PointGroupSettings.PointGroupEntryName;
            var pgidsuffix = pgID + PointGroupSettings.PointGroupSuffix;
            var pointstysufffix = pgID + PointGroupSettings.PointGroupPointStyleSuffix;
            var lablestysufffix = pgID + PointGroupSettings.PointGroupLableStyleSuffix;

            var outdbg = "";

            using (DocumentLock dl = doc.LockDocument())
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    DBDictionary nod = (DBDictionary)trans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                    nod.UpgradeOpen();
                    string data = "";//键
                    string value = "";

                    if (nod.Contains(pgidsuffix))//我们讨论的是点群
                    {
                        List<TypedValue> tvs = new List<TypedValue>();

                        var xentryId = nod.GetAt(pgidsuffix);
                        Xrecord xentry = (Xrecord)trans.GetObject(xentryId, OpenMode.ForWrite);

                        if (xentry.Data != null)//data有时为空
                            tvs.AddRange(xentry.Data.AsArray());

                        // Records holding fewer than three values are left untouched.
                        if (tvs.Count >= 3)//一个点群肯定有大于两个的键值对
                        {
                            // The new record puts the description at index 0 and the name at index
                            // 3, copying indexes 1 and 2 as they were; e.g. [d, a, b, n, x]
                            // becomes [newDescription, a, b, newName], so values past index 3 are
                            // dropped and a three-value record gains a fourth.
                            List<TypedValue> newData = new List<TypedValue>();
                            newData.Add(new TypedValue((int)DxfCode.Text, newDescription));
                            newData.Add(tvs[1]);
                            newData.Add(tvs[2]);
                            newData.Add(new TypedValue((int)DxfCode.Text, newName));

                            xentry.Data = new ResultBuffer(newData.ToArray());
                        }
                    }
                    // The replaced Xrecord data is saved only by this commit.
                    trans.Commit();
                }
            }
        }
    }
}
