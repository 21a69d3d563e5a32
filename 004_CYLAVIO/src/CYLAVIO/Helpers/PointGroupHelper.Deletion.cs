/*
 * Removes a point group from the active drawing. Both public deletion methods lock the document
 * and run one transaction. In it they drop every text entry equal to the group's ID from the
 * shared registry Xrecord in the named objects dictionary, erase the group's block references, and
 * commit. They then call DeleteXrecord three times to remove the group's style entries, whose keys
 * are the ID plus suffixes from PointGroupSettings. DeletePointGroup differs from
 * DeletePointGroupRecord only in redrawing the editor at the end.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Symbol;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;


namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        public static void DeletePointGroupRecord(this PointGroup pg)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor acEditor = acDoc.Editor;
            string groupName = pg.ID;

            // With no ID there is no registry text to match and no style keys to build, so nothing
            // is changed, not even the block references.
            if (string.IsNullOrEmpty(groupName))
                return;

            string entryName = PointGroupSettings.PointGroupEntryName;

            // The registry edit and the erasures share one transaction, so they commit together;
            // if anything throws before Commit, the transaction is disposed uncommitted and none
            // of them take effect.
            using (acDoc.LockDocument())
            {
                using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
                {
                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(acCurDb.NamedObjectsDictionaryId, OpenMode.ForWrite);

                    // When the registry entry is absent, the group's block references are still
                    // erased below.
                    if (namedObjects.Contains(entryName))
                    {
                        ObjectId xrecId = namedObjects.GetAt(entryName);
                        Xrecord xrec = (Xrecord)tr.GetObject(xrecId, OpenMode.ForWrite);

                        if (xrec.Data != null)
                        {
                            List<TypedValue> newData = new List<TypedValue>();

                            var rb = xrec.Data.GetEnumerator();

                            while (rb.MoveNext())
                            {
                                TypedValue tv = rb.Current;
                                // Only Text-coded string values are compared with the ID, and
                                // every match is dropped, including duplicates; all other values
                                // are copied unchanged. Example: Text "A", Text "B", Int16 5 with
                                // ID "B" becomes Text "A", Int16 5.
                                if (tv.TypeCode == (int)DxfCode.Text && tv.Value is string name)
                                {
                                    if (name != groupName)
                                        newData.Add(tv);
                                }
                                else
                                    newData.Add(tv);
                            }
                            // The whole data is replaced by the filtered list; if every value
                            // matched, the Xrecord keeps an empty buffer.
                            xrec.Data = new ResultBuffer(newData.ToArray());
                        }
                    }

                    // Each id is cast to BlockReference; an id of another entity type throws, so
                    // the transaction is never committed.
                    List<ObjectId> ids = pg.GetObjectidCollection();
                    foreach (ObjectId id in ids)
                    {
                        BlockReference br = (BlockReference)tr.GetObject(id, OpenMode.ForWrite);
                        br.UpgradeOpen();
                        br.Erase();
                    }

                    tr.Commit();
                }
            }

            string groupStyleSettings = groupName + PointGroupSettings.PointGroupSuffix;
            string groupPointStyleName = groupName + PointGroupSettings.PointGroupPointStyleSuffix;
            string groupLableStyleName = groupName + PointGroupSettings.PointGroupLableStyleSuffix;

            // These calls run after the first transaction has committed, each with its own lock
            // and transaction. If one throws, the earlier deletions stay.
            DeleteXrecord(groupStyleSettings);
            DeleteXrecord(groupPointStyleName);
            DeleteXrecord(groupLableStyleName);
        }

        public static void DeletePointGroup(this PointGroup pg)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor acEditor = acDoc.Editor;
            string groupName = pg.ID;

            if (string.IsNullOrEmpty(groupName))
                return;

            string entryName = PointGroupSettings.PointGroupEntryName;

            using (acDoc.LockDocument())
            {
                using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
                {
                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(acCurDb.NamedObjectsDictionaryId, OpenMode.ForWrite);

                    // Same registry filtering and block erasure as DeletePointGroupRecord, with
                    // the same rules for a missing entry, duplicates and non-text values.
                    if (namedObjects.Contains(entryName))
                    {
                        ObjectId xrecId = namedObjects.GetAt(entryName);
                        Xrecord xrec = (Xrecord)tr.GetObject(xrecId, OpenMode.ForWrite);

                        if (xrec.Data != null)
                        {
                            List<TypedValue> newData = new List<TypedValue>();

                            var rb = xrec.Data.GetEnumerator();

                            while (rb.MoveNext())
                            {
                                TypedValue tv = rb.Current;
                                if (tv.TypeCode == (int)DxfCode.Text && tv.Value is string name)
                                {
                                    if (name != groupName)
                                        newData.Add(tv);
                                }
                                else
                                    newData.Add(tv);
                            }

                            xrec.Data = new ResultBuffer(newData.ToArray());
                        }
                    }

                    List<ObjectId> ids = pg.GetObjectidCollection();
                    foreach (ObjectId id in ids)
                    {
                        BlockReference br = (BlockReference)tr.GetObject(id, OpenMode.ForWrite);
                        br.UpgradeOpen();
                        br.Erase();
                    }

                    tr.Commit();
                }
            }

            string groupStyleSettings = groupName + PointGroupSettings.PointGroupSuffix;
            string groupPointStyleName = groupName + PointGroupSettings.PointGroupPointStyleSuffix;
            string groupLableStyleName = groupName + PointGroupSettings.PointGroupLableStyleSuffix;

            DeleteXrecord(groupStyleSettings);
            DeleteXrecord(groupPointStyleName);
            DeleteXrecord(groupLableStyleName);

            // Redraws so the erased blocks disappear from the view; DeletePointGroupRecord leaves
            // this to its caller.
            acEditor.Redraw();
        }

        /// <summary>
        /// Erases whatever object is stored under entryName in the named objects dictionary and
        /// removes that key; if the key is absent, it commits without changes.
        /// </summary>
        public static void DeleteXrecord(string entryName)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;

            using (acDoc.LockDocument())
            {
                using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
                {
                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(acCurDb.NamedObjectsDictionaryId, OpenMode.ForWrite);

                    if (namedObjects.Contains(entryName))
                    {
                        ObjectId xrecId = namedObjects.GetAt(entryName);
                        DBObject xrec = tr.GetObject(xrecId, OpenMode.ForWrite);
                        xrec.Erase();
                        // Erase only marks the object deleted; Remove also takes the name out of
                        // the dictionary, so a later Contains check on it returns false.
                        ObjectId xrecIdDeletd = namedObjects.Remove(entryName);
                    }

                    tr.Commit();
                }
            }
        }
    }
}
