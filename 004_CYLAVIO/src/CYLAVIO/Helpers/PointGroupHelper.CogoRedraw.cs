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
        /// <summary>
        /// Redraws the group's points with the given point style, label style and scale, then
        /// stores those three values in the group's existing settings records.
        /// </summary>
        public static void updateCogoPoints(PointGroup pg, string PS, string LS, double scale)
        {
            List<CogoPoint> cogoList = pg.CogoPointList();

            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor acEditor = acDoc.Editor;

            // The points are redrawn before the stored styles and scale are written, and outside
            // this method's document lock and transaction.
            pg.redrawCogoPoints(cogoList, PS, LS, scale);
            string groupName = pg.ID;
            string entryName = PointGroupSettings.PointGroupEntryName;
            string groupStyleSettings = groupName + PointGroupSettings.PointGroupSuffix;
            string groupPointStyleName = groupName + PointGroupSettings.PointGroupPointStyleSuffix;
            string groupLableStyleName = groupName + PointGroupSettings.PointGroupLableStyleSuffix;
            string groupScaleStyleName = groupName + PointGroupSettings.PointGroupScaleSuffix;

            using (acDoc.LockDocument())
            {
                using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
                {
                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(acCurDb.NamedObjectsDictionaryId, OpenMode.ForWrite);

                    namedObjects.UpgradeOpen();

                    // Only records that already exist are overwritten; a missing scale, point
                    // style or label style entry is never created here, so the group keeps no
                    // stored value for it.
                    if(namedObjects.Contains(groupScaleStyleName))
                    {
                        ObjectId xrecId = namedObjects.GetAt(groupScaleStyleName);
                        Xrecord xrec = (Xrecord)tr.GetObject(xrecId, OpenMode.ForWrite);
                        // The scale is stored as a single value under code 1070, replacing any
                        // earlier content of the record.
                        xrec.Data = new ResultBuffer(
                        new TypedValue(1070, scale)
                        );
                    }

                    if (namedObjects.Contains(groupPointStyleName))
                    {
                        ObjectId xrecId = namedObjects.GetAt(groupPointStyleName);
                        Xrecord xrec = (Xrecord)tr.GetObject(xrecId, OpenMode.ForWrite);
                        // The point style name is stored as a single value under code 1000,
                        // replacing any earlier content of the record.
                        xrec.Data = new ResultBuffer(
                        new TypedValue(1000, PS)
                        );
                    }

                    if (namedObjects.Contains(groupLableStyleName))
                    {
                        ObjectId xrecId = namedObjects.GetAt(groupLableStyleName);
                        Xrecord xrec = (Xrecord)tr.GetObject(xrecId, OpenMode.ForWrite);
                        xrec.Data = new ResultBuffer(
                        new TypedValue(1000, LS)
                    );
                    }

                    tr.Commit();
                }
            }
        }
    }
}
