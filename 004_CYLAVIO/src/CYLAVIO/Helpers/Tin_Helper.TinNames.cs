/*
 * Reads a TIN name and an x,y pair from the XData that an entity or group carries under the TIN
 * application name. Two layouts are accepted: a three-value buffer whose second value packs
 * "name,x,y" as one comma-separated string, or a longer buffer holding the name, x and y as
 * separate values at positions one to three. The drawing-wide method walks the group dictionary
 * and collects only the names.
 */
using Dreambuild.AutoCAD;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    public class Tin_Helper
    {
        /// <summary>
        /// Opens the entity read-only in the caller's transaction. When no XData exists for the
        /// application, it returns an empty name and 0,0.
        /// </summary>
        public static(string tinName, double x, double y) GetTinName(ObjectId id, Transaction tran)
        {
            string tinName = "";
            Entity e = tran.GetObject(id, OpenMode.ForRead) as Entity;
            ResultBuffer rb = e.GetXDataForApplication(CYLAVIO.Settings.XdataApps.xDataTinApp);
            double x = 0;
            double y = 0;
            if (rb != null)
            {
                TypedValue[] xDataValue = rb.AsArray();
                // Position zero is skipped. For example, a middle value of "T1,10.5,20" yields
                // ("T1", 10.5, 20).
                if (xDataValue.Length == 3)
                {
                    string value = (string)xDataValue[1].Value;
                    string xy = value;
                    string[] xdata = xy.Split(new char[] { ',' });
                    tinName = ((string)xdata[0]);
                    x = Convert.ToDouble(xdata[1]);
                    y = Convert.ToDouble(xdata[2]);
                }
                else
                {
                    tinName = (string)xDataValue[1].Value;
                    x = Convert.ToDouble((string)xDataValue[2].Value);
                    y = Convert.ToDouble((string)xDataValue[3].Value);
                }
            }

            return (tinName, x, y);
        }

        public static(string tinName, double x, double y) GetTinName(Entity entity)
        {
            ResultBuffer rb = entity.GetXDataForApplication(CYLAVIO.Settings.XdataApps.xDataTinApp);
            // Unlike the overload above, this one works on an entity the caller has already opened
            // and needs no transaction.
            if (rb == null) return (string.Empty, 0, 0);
            TypedValue[] xDataValue = rb.AsArray();
            if (xDataValue.Length == 3)
            {
                string value = (string)xDataValue[1].Value;
                string xy = value;
                string[] xdata = xy.Split(new char[] { ',' });
                return ((string)xdata[0], Convert.ToDouble(xdata[1]), Convert.ToDouble(xdata[2]));
            }
            else
            {
                return ((string)xDataValue[1].Value, Convert.ToDouble(xDataValue[2].Value),
                    Convert.ToDouble(xDataValue[3].Value));
            }
        }

        public static List<string> getTinNamesInDrawing()
        {
            List<Group> groups = new List<Group>();
            List<string> tinNames = new List<string>();
            var db = Active.Database;

            using (var tran = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = (BlockTable)tran.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord modelSpace =
                    (BlockTableRecord)tran.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                DBDictionary groupDict =
                    (DBDictionary)tran.GetObject(db.GroupDictionaryId, OpenMode.ForRead);

                foreach (DBDictionaryEntry entry in groupDict)
                {
                    ObjectId groupId = groupDict.GetAt(entry.Key);
                    if (groupId.IsValid)
                    {
                        Group group = (Group)tran.GetObject(groupId, OpenMode.ForWrite);
                        // Only valid groups that hold at least one entity and carry the TIN XData
                        // contribute a name.
                        if (group.NumEntities > 0)
                        {
                            ResultBuffer rb = group.GetXDataForApplication(CYLAVIO.Settings.XdataApps.xDataTinApp);
                            if (rb != null)
                            {
                                TypedValue[] xDataValue = rb.AsArray();
                                // Only the text before the first comma is kept, so a group stored
                                // in the separate-value layout gives its whole name value.
                                string value = (string)xDataValue[1].Value;
                                string xy = value;
                                string[] xdata = xy.Split(new char[] { ',' });
                                tinNames.Add(xdata[0]);
                            }
                        }
                    }
                }
                tran.Commit();
            }
            // Names come back in dictionary order, and duplicates are not removed.
            return tinNames;
        }
    }
}
