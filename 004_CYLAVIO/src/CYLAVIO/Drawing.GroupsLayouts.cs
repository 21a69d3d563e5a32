/*
 * Reads and changes groups, layouts and extended entity data in the active document's database.
 * Each method fetches the current document from the document manager. Most open a transaction,
 * read or write the group or layout dictionary, and commit it. Group creation replaces by name: it
 * calls DeleteGroups with the same name before registering a new group that holds the given ids
 * and extended data. Layout helpers either walk the layout dictionary directly or go through the
 * current layout manager. The extended-data handler parses "INPUT:" and "O_KEY:" values but acts
 * on neither.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

using Application = LanlaZa.ApplicationServices.Application;
using Database = Teigha.DatabaseServices.Database;
using Editor = LanlaZa.EditorInput.Editor;
using Entity = Teigha.DatabaseServices.Entity;
using Exception = System.Exception;
using ObjectId = Teigha.DatabaseServices.ObjectId;
using Polyline = Teigha.DatabaseServices.Polyline;


namespace CYLAVIO
{
    public partial class Drawing
    {
        #region Group Functions
        /// <summary>
        /// Builds a selectable group, since the second constructor argument is true, under
        /// GroupName in the group dictionary, appends the given ids and stores rb as the group's
        /// extended data, all inside one locked transaction.
        /// </summary>
        public static void createGroup(string GroupName, ObjectIdCollection ids, ResultBuffer rb)
        {

            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Teigha.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
                {

                    BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);

                    BlockTableRecord ms = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

                    // The dictionary is opened for read here and only upgraded just before SetAt,
                    // which is the step that changes it.
                    DBDictionary groupDict = (DBDictionary)trans.GetObject(db.GroupDictionaryId, OpenMode.ForRead);
                    // An existing group with this name is removed first so that SetAt below
                    // registers the new group under the name.
                    DeleteGroups(GroupName);

                    Group grp = new Group(GroupName, true);

                    groupDict.UpgradeOpen();

                    ObjectId dictObjId = groupDict.SetAt(GroupName, grp);

                    // Add the new object to the transaction
                    trans.AddNewlyCreatedDBObject(grp, true);

                    // Add entity's id to group
                    grp.Append(ids);

                    // The extended data is set only after the group is in the database and holds
                    // its members.
                    grp.XData = rb;


                    // Without this commit the transaction is aborted when it is disposed, and the
                    // group, its members and its extended data are all discarded.
                    trans.Commit();

                }
            }



        }

        /// <summary>
        /// Collects each group dictionary entry whose object class has the DXF name "GROUP" and
        /// whose Name is not null. The result is an empty list when the drawing has no groups.
        /// </summary>
        public static List<Group> getGroupsInDrawing()
        {
            List<Group> grps = new List<Group>();

            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Teigha.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);

                    BlockTableRecord ms = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

                    DBDictionary groupDict = (DBDictionary)trans.GetObject(db.GroupDictionaryId, OpenMode.ForWrite);


                    // Loop through groups in dictionary
                    using (DbDictionaryEnumerator gDictEnum = groupDict.GetEnumerator())
                    {
                        while (gDictEnum.MoveNext())
                        {
                            // Get named object

                            DBDictionaryEntry entry = gDictEnum.Entry;
                            // The id is looked up again by the entry's key rather than taken from
                            // the enumerator entry.
                            ObjectId gId = groupDict.GetAt(entry.Key);

                            // Retrieve group

                            if (gId.IsValid == true && gId.ObjectClass.DxfName == "GROUP")
                            {
                                // The as-cast gives null for an object that is not a Group. The
                                // DXF-name check above keeps such objects out of this branch.
                                Group grp = trans.GetObject(gId, OpenMode.ForWrite) as Group;

                                if (grp.Name != null)
                                    grps.Add(grp);
                            }
                        }
                    }
                    trans.Commit();
                }
            }
            return grps;
        }

        #endregion Group Functions
                

        /// <summary>
        /// Deletes every layout whose name is in lst. The match is exact and case-sensitive through
        /// List.Contains, and names in lst that have no layout are ignored.
        /// </summary>
        public static void EraseAllLayouts(List<string> lst)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            using (DocumentLock docLock = doc.LockDocument())
            using (Teigha.DatabaseServices.Transaction acTrans = db.TransactionManager.StartTransaction())
            {

                DBDictionary layoutDict = acTrans.GetObject(db.LayoutDictionaryId, OpenMode.ForRead) as DBDictionary;
                List<string> found = new List<string>();

                using (var it = layoutDict.GetEnumerator())
                {

                    while (it.MoveNext())
                    {

                        DBDictionaryEntry entry = it.Entry;
                        string key = entry.Key;
                        if (lst.Contains(key))
                        {

                            // The names are gathered first and deleted through the layout manager
                            // once the layout dictionary is no longer being enumerated.
                            found.Add(key);
                        }
                    }
                }
                foreach (string key in found)
                    Teigha.DatabaseServices.LayoutManager.Current.DeleteLayout(key);
                acTrans.Commit();

            }
            // The regen runs after the commit and outside the lock, so the display is redrawn
            // without the deleted layouts.
            ed.Regen();
        }

        /// <summary>
        /// THis function will take rb and process the xdata in the rb
        /// </summary>
        /// <param name="rb"></param>
        public static void doActionBasedonXDATA(ResultBuffer rb, ObjectId entId)
        {
            List<string> items = new List<string>();

            try
            {
                // A null buffer does nothing.
                if (rb != null)
                {
                    // The buffer's values are copied into a list so that List.Find can search them
                    // by prefix.
                    var listOfXDataLabels = rb.AsArray();

                    List<TypedValue> xDataStringDataList = listOfXDataLabels.OfType<TypedValue>().ToList<TypedValue>();

                    // The first entry whose text starts with "INPUT:" (any case) is taken; if none
                    // exists, Find returns a default TypedValue whose Value is null, so the text is
                    // empty and its split below throws, which the catch below takes.
                    string inputKey = Convert.ToString(xDataStringDataList.Find(typedValue => typedValue.Value.ToString().ToUpper().StartsWith("INPUT:")).Value);
                    // The "O_KEY:" value is located the same way. If any value that Find examines
                    // before a match is null, its ToString call throws, and the catch takes that
                    // case too.
                    string value1 = Convert.ToString(xDataStringDataList.Find(typedValue => typedValue.Value.ToString().ToUpper().StartsWith("O_KEY:")).Value);
                                        

                    // Index 1 is the text between the first and second colon, so "INPUT:SC:2"
                    // gives "SC" and "INPUT:" gives an empty string. Text with no colon has no
                    // index 1 and throws.
                    string itemKey = inputKey.Split(new[] { ":" }, StringSplitOptions.None)[1];
                    string itemValue = value1.Split(new[] { ":" }, StringSplitOptions.None)[1];
                    

                    // Only the site-coverage phase key triggered an update, of a site-coverage
                    // panel (uiSiteCoverP1) that no file of this version holds: every key is
                    // parsed and then ignored.


                   
                }
                
            }
            catch (Exception)
            {
                // not with the xdata
            }

        }



        /// <summary>
        /// This is to set the custom XDATA to a given Entity
        /// </summary>
        /// <param name="id"></param>
        /// <param name="rb"></param>
        /// <param name="regAppName"></param>
        public static void attachXDataToEntity(ObjectId id, ResultBuffer rb, string regAppName)
        {


            // Unlike the group and layout writers, this method does not lock the document before
            // writing.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;


            try
            {
                using (Teigha.DatabaseServices.Transaction acTrans = db.TransactionManager.StartTransaction())
                {
                    // The entity is opened for read and upgraded to write before its extended data
                    // is replaced. The buffer overwrites the entity's extended data for the
                    // applications it names.
                    Entity ent = acTrans.GetObject(id, OpenMode.ForRead) as Entity;

                    ent.UpgradeOpen();

                    ent.XData = rb;

                    acTrans.Commit();

                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                // Only Teigha runtime exceptions are caught and written to the command line with
                // the "In Make PT" prefix. Other exceptions pass to the caller.
                doc.Editor.WriteMessage("\n" + "In Make PT" + ex.Message.ToString());

            }

        }



        #region layout Functions


        /// <summary>
        /// Makes tab the current layout and then renames it to newName, so the current layout
        /// afterwards carries the new name.
        /// </summary>
        public static void SetCurrentLayoutTab(string tab, string newName)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock docLock = doc.LockDocument())
            {

                Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = tab;
                Teigha.DatabaseServices.LayoutManager.Current.RenameLayout(tab, newName);

            }

        }
        /// <summary>
        /// Creates a layout through the current layout manager under a document lock. The returned
        /// id is not used.
        /// </summary>
        public static void Createlayout(string name)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock docLock = doc.LockDocument())
            {
                ObjectId layoutId = Teigha.DatabaseServices.LayoutManager.Current.CreateLayout(name);
            }

        }



        /// <summary>
        /// Returns the names of all layouts except the model layout. The comparison is lowercased,
        /// so "Model" in any case is skipped.
        /// </summary>
        public static List<string> getlayoutList()
        {
            List<string> ret = new List<string>();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                using (DBDictionary layoutC = (tr.GetObject(db.LayoutDictionaryId, OpenMode.ForRead) as DBDictionary))
                {

                    using (DbDictionaryEnumerator enumerator = layoutC.GetEnumerator())
                    {

                        while (enumerator.MoveNext())
                        {
                            DBDictionaryEntry entry = enumerator.Entry;

                            if (entry.Key.ToLower() != "model")
                            {
                                ret.Add(entry.Key);
                            }

                        }
                    }

                }

                // Committing a read-only transaction ends it without changing the database.
                tr.Commit();

            }
            return ret;
        }
        /// <summary>
        /// Walks the layout dictionary and opens each layout for write until one has a LayoutName
        /// exactly equal to layoutName. It returns that layout, or null when none matches.
        /// </summary>
        public static Layout getLayout(string layoutName)
        {
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            Layout lo = null;

            using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary layoutDict = tr.GetObject(db.LayoutDictionaryId, OpenMode.ForRead, false) as DBDictionary;

                using (DbDictionaryEnumerator iter = layoutDict.GetEnumerator())
                {

                    while (iter.MoveNext())
                    {

                        DBDictionaryEntry entry = iter.Entry;

                        ObjectId layoutId = entry.Value;

                        Layout lay = tr.GetObject(layoutId, OpenMode.ForWrite) as Layout;

                        // The comparison is case-sensitive, so "layout1" does not match a layout
                        // named "Layout1".
                        if (lay.LayoutName == layoutName)
                        {
                            lo = lay;

                            break;
                        }

                    }
                }

                tr.Commit();

            }

            return lo;
        }
        #endregion layout Functions
    }
}
