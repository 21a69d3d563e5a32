/*
 * Stores and reads point groups as Xrecords in the drawing's named objects dictionary, and starts
 * point extraction from entities the user picks on screen. GetPointGroupNames and CreatePointGroup
 * share one index entry, keyed by PointGroupSettings.PointGroupEntryName, whose Xrecord holds each
 * group name as a string value. CreatePointGroup appends to that index and then writes per-group
 * Xrecords under keys built from the group name plus suffixes from PointGroupSettings. Every
 * database access locks the active document and runs inside a single transaction that is committed
 * at the end.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.PointGroup;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using Teigha.Runtime;
using CYLAVIO.Settings;
using Teigha.Geometry;
using System.Windows;
using Teigha.BoundaryRepresentation;
using Teigha.Colors;
using Application = LanlaZa.ApplicationServices.Application;
using Database = Teigha.DatabaseServices.Database;
using CYLAVIO.Views.PG_Views;
namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        /// <summary>
        /// Lets the user pick entities in the active drawing and hands their ids to
        /// PointExtractionDialog along with the target group; nothing is written here.
        /// </summary>
        public static void ExtractFromObjects(PointGroup pg)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            // The OR block holds only a start code of "*", so the filter accepts every entity
            // type.
            SelectionFilter filter = new SelectionFilter(new TypedValue[]
                { new TypedValue((int)DxfCode.Operator, "<or"),
                  new TypedValue((int)DxfCode.Start, "*"),
                  new TypedValue((int)DxfCode.Operator, "or>") });
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = $"{Environment.NewLine} Select Entities to import from :  ";
            PromptSelectionResult res = ed.GetSelection(opts, filter);
            // A cancelled prompt or an empty pick set ends the method with a message and no dialog
            // is shown.
            if (res.Status != PromptStatus.OK ||
                (res.Value.Count == 0))
            {
                ed.WriteMessage($"{Environment.NewLine} No valid objects selected");
                return;
            }
            ObjectIdCollection ids = new ObjectIdCollection();
            // Null entries in the selection are skipped, so ids can be shorter than res.Value.
            foreach (SelectedObject so in res.Value)
            {
                if (so != null)
                    ids.Add(so.ObjectId);
            }
            var dlg= new PointExtractionDialog(pg, ids);
            var ret = dlg.ShowDialog();
        }
        public static void selectFromScreen()
        {

        }
        /// <summary>
        /// Returns the group names stored in the index Xrecord in the order they were appended; the
        /// list is empty when the database is null or the index entry does not exist.
        /// </summary>
        public static List<string> GetPointGroupNames()
        {
            string name = PointGroupSettings.PointGroupEntryName;
            List<string> ret = new List<string>();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            if (null == db)
                return ret;
            string sGroupname;
            using (DocumentLock acLckDoc = doc.LockDocument())
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                DBDictionary dictionary = (DBDictionary)acTrans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                if (dictionary.Contains(name))
                {
                    ObjectId ID = dictionary.GetAt(name);
                    Xrecord xrec = (Xrecord)acTrans.GetObject(ID, OpenMode.ForWrite);
                    // Only XrecordString values are collected, so other value types in the Xrecord
                    // are ignored, and any exception while reading is swallowed, returning
                    // whatever names were gathered before it.
                    try
                    {
                        if (null != xrec.Data)
                        {
                            ResultBufferEnumerator rbenum = xrec.Data.GetEnumerator();
                            while (rbenum.MoveNext())
                            {
                                TypedValue acTypValByPoint = rbenum.Current;
                                if (((DxfCode)acTypValByPoint.TypeCode) == DxfCode.XrecordString && ((sGroupname = (acTypValByPoint.Value as string)) != null))
                                {
                                    ret.Add(sGroupname);
                                }
                            }
                        }
                    }
                    catch(System.Exception) { }
                }
                acTrans.Commit();
            }
            return ret;
        }
        public static void RenamePointGroup(string name,string desc, PointGroup pg)
        {

        }
        /// <summary>
        /// Records a new group by appending its name to the index Xrecord, creating that Xrecord on
        /// first use, and then storing the group's own Xrecords in the same dictionary.
        /// </summary>
        public static void CreatePointGroup(PointGroup pg)
        {
            string groupname = pg.name;

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            string name = PointGroupSettings.PointGroupEntryName;

            using (DocumentLock acLckDoc = doc.LockDocument())
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                DBDictionary dictionary = (DBDictionary)acTrans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                List<TypedValue> lstDbxGroupNames = new List<TypedValue>();
                // The dictionary is upgraded to write mode before either branch, because both
                // branches add or change entries.
                dictionary.UpgradeOpen();
                if (dictionary.Contains(name))
                {
                    ObjectId ID = dictionary.GetAt(name);
                    Xrecord xrec = (Xrecord)acTrans.GetObject(ID, OpenMode.ForWrite);
                    try
                    {
                        // Existing values are copied first so the rewritten ResultBuffer keeps
                        // earlier names and the new one ends up last; a name already present is
                        // appended again, so the index can hold duplicates.
                        if (null != xrec.Data)
                            lstDbxGroupNames.AddRange(xrec.Data.AsArray());
                    }
                    catch (System.Exception) { }
                    lstDbxGroupNames.Add(new TypedValue((int)DxfCode.XrecordString, groupname));
                    xrec.Data = new ResultBuffer(lstDbxGroupNames.ToArray());
                }
                else
                {
                    // First group in this drawing: the index Xrecord is created holding just this
                    // name and registered with the transaction.
                    Xrecord newRec = new Xrecord();
                    newRec.Data = new ResultBuffer(new TypedValue((int)DxfCode.XrecordString, groupname));
                    dictionary.SetAt(name, newRec);
                    acTrans.AddNewlyCreatedDBObject(newRec, true);
                }
                // Each key is the group name followed by a fixed suffix, so for a group named
                // "Trees" the main record key is "Trees" + PointGroupSuffix.
                string sGroupName = $"{pg.name + PointGroupSettings.PointGroupSuffix}";
                string styleName = $"{pg.name + PointGroupSettings.PointGroupPointStyleSuffix}";
                string labelName = $"{pg.name + PointGroupSettings.PointGroupLableStyleSuffix}";
                string lyrname = pg.layer;
                string scaleName = $"{pg.name + PointGroupSettings.PointGroupScaleSuffix}";

                // Main group record with five values in this order: layer, styleName twice,
                // description, then the Danglefromvector value as a real.
                Xrecord acXrec = new Xrecord();
                acXrec.Data = new ResultBuffer(
                    new TypedValue((int)DxfCode.XrecordString, pg.layer),
                    new TypedValue((int)DxfCode.XrecordString, styleName),
                    new TypedValue((int)DxfCode.XrecordString, styleName),
                    new TypedValue((int)DxfCode.XrecordString, pg.description),
                    new TypedValue((int)DxfCode.Real, pg.vector.Danglefromvector));
                dictionary.SetAt(sGroupName, acXrec);
                acTrans.AddNewlyCreatedDBObject(acXrec, true);

                // Record keyed by styleName that holds the name of pg.layerobj.
                Xrecord strname = new Xrecord();
                strname.Data = new ResultBuffer(new TypedValue((int)DxfCode.XrecordString, pg.layerobj.Name));
                dictionary.SetAt(styleName,strname);
                acTrans.AddNewlyCreatedDBObject(strname, true);

                // Record keyed by labelName that holds the name of the text style object.
                Xrecord strname2 = new Xrecord();
                strname2.Data = new ResultBuffer(new TypedValue((int)DxfCode.XrecordString, pg.textstyleobj.Name));
                dictionary.SetAt(labelName, strname2);
                acTrans.AddNewlyCreatedDBObject(strname2, true);


                // Record keyed by scaleName that holds the same Danglefromvector value stored last
                // in the main record.
                Xrecord acScaleXrec = new Xrecord();
                acScaleXrec.Data = new ResultBuffer(new TypedValue((int)DxfCode.Real, pg.vector.Danglefromvector));
                dictionary.SetAt(scaleName, acScaleXrec);
                acTrans.AddNewlyCreatedDBObject(acScaleXrec, true);

                // All records in this method are written by this one commit, so an exception
                // before it leaves the drawing unchanged.
                acTrans.Commit();
            }
        }
    }
}
