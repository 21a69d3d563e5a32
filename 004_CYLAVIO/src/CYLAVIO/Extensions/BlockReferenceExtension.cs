/*
 * Extension helpers for block references in a Teigha drawing database. They flatten a block's
 * contents into transformed entity copies, read, write and list attribute values by tag, check a
 * candidate symbol name and fetch a reference's insertion point. Each helper that reads the
 * database opens its own transaction and commits it before returning, so none of them needs a
 * transaction from the caller. The attribute and insertion-point helpers use the working database
 * rather than the reference's own. The flattening helper calls itself for each nested reference
 * and builds its result from the innermost block outwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CYLAVIO.Extensions {
    public static class BlockReferenceExtension {


        /// <summary>
        /// https://forums.autodesk.com/t5/net/explode-a-dynamic-block-from-lisp-or-net/m-p/9409518#M79428
        /// 分解块参照块中内容
        /// https://adndevblog.typepad.com/autocad/2017/09/chapter-4-6-exploding-block-references-recursively.html
        /// </summary>
        /// <param name="blockRef"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public static List<Entity> GetEntitiesInBlockRecursively(this BlockReference blockRef, Database db) {
            List<Entity> enLst = new List<Entity>();
            using (Transaction tr = db.TransactionManager.StartTransaction()) {
                var blockdef = tr.GetObject(blockRef.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                // When the definition's xref status text contains "Resolved", the method commits
                // and returns the empty list without reading the block's entities.
                if(blockdef.XrefStatus.ToString().Contains("Resolved")) {
                    tr.Commit();
                    return enLst;
                }
                using (var enumerator = blockdef.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {

                        var objId = enumerator.Current;
                        var ent = (tr.GetObject(objId, OpenMode.ForRead)) as Entity;
                        if (ent == null) continue;
                        // Nested references are expanded through a recursive call, so the result
                        // holds only non-block entities; each then takes this reference's
                        // transform on top of the inner one.
                        if (ent is BlockReference innerRef) {
                            // The recursive call opens its own transaction nested inside this one.
                            // For a reference A that holds a reference B, an entity in B is first
                            // cloned and moved by B's transform inside the call, and then moved by
                            // A's transform here.
                            var lst = GetEntitiesInBlockRecursively(innerRef, db);
                            lst.ForEach(nested => nested.TransformBy(blockRef.BlockTransform));
                            enLst.AddRange(lst);
                        }

                        else {
                            try {
                                // Cloning leaves the block definition's entities untouched, and
                                // only the copies are moved by the block transform.
                                var newEnt = ent.Clone() as Entity;
                                if (newEnt != null) {
                                    newEnt.TransformBy(blockRef.BlockTransform);
                                    enLst.Add(newEnt);
                                }

                            }
                            catch (Teigha.Runtime.Exception ex) {
                                // Any Teigha exception raised while cloning or transforming is
                                // caught whatever its status. That entity is left out and the loop
                                // goes on to the next one.
                                if (ex.ErrorStatus == ErrorStatus.NotImplementedYet)
                                    continue;
                            }

                        }
                    }
                }
                tr.Commit();
            }
            return enLst;
        }



        /// <summary>
        /// 是否符合要求的块名
        /// </summary>
        /// <param name="layerName"></param>
        /// <returns></returns>
        public static bool isValidBlockName(string layerName) {
            bool flag = false;
            try {
                SymbolUtilityServices.ValidateSymbolName(layerName, false);
                flag = true;
            }
            catch (Teigha.Runtime.Exception) {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 获取获取字段
        /// </summary>
        /// <returns></returns>
        public static string getAttValue(this BlockReference br, string tag) {
            string sAttVal = "";
            AttributeCollection attributeCollection = br.AttributeCollection;
            var db = HostApplicationServices.WorkingDatabase;

            using (Transaction trans = db.TransactionManager.StartTransaction()) {
                foreach (ObjectId id in attributeCollection) {
                    AttributeReference obj = (AttributeReference)trans.GetObject(id, OpenMode.ForRead);
                    string val = obj.TextString;
                    string key = obj.Tag;
                    if (key == tag) {
                        sAttVal = val;
                        break;
                    }
                }
                trans.Commit();
            }
            return sAttVal;
        }

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <returns></returns>
        public static void setAttValue(this BlockReference br, string tag, string val) {
            AttributeCollection attributeCollection = br.AttributeCollection;
            var db = HostApplicationServices.WorkingDatabase;

            using (Transaction trans = db.TransactionManager.StartTransaction()) {
                foreach (ObjectId id in attributeCollection) {
                    AttributeReference obj = (AttributeReference)trans.GetObject(id, OpenMode.ForRead);
                    string v = obj.TextString;
                    string k = obj.Tag;
                    if (k == tag) {
                        obj.UpgradeOpen();
                        obj.TextString = val;
                        break;
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// 获取获取字段
        /// </summary>
        /// <returns></returns>
        public static List<AttrInfo> getAttrInfos(this BlockReference br) {
            var lst = new List<AttrInfo>();

            AttributeCollection attributeCollection = br.AttributeCollection;
            if (attributeCollection == null) return lst;

            var db = HostApplicationServices.WorkingDatabase;

            using (Transaction trans = db.TransactionManager.StartTransaction()) {
                // The collection holds the attributes' ids, each opened here.
                foreach (ObjectId id in attributeCollection) {
                    AttributeReference obj = (AttributeReference)trans.GetObject(id, OpenMode.ForRead);
                    string val = obj.TextString;
                    string key = obj.Tag;
                    var at = new AttrInfo(key);
                    at.Value = val;
                    lst.Add(at);
                }
                trans.Commit();
            }
            return lst;
        }

        /// <summary>
        /// The id must belong to a block reference, or the cast throws. The position is copied out
        /// before the transaction ends.
        /// </summary>
        public static Point3d getInsertionPoint(this ObjectId blockId) {
            Point3d pt = new Point3d();
            var db = HostApplicationServices.WorkingDatabase;
            using (Transaction trans = db.TransactionManager.StartTransaction()) {
                BlockReference br = (BlockReference)trans.GetObject(blockId, OpenMode.ForRead);
                pt = br.Position;
                trans.Commit();
            }
            return pt;
        }

    }

}
