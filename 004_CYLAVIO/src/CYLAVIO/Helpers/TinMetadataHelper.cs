/*
 * Saves metadata for a TIN into the drawing as an Xrecord, keyed by its GUID. The record sits
 * inside a sub-dictionary of the named objects dictionary, and that sub-dictionary is created the
 * first time it is needed. Two overloads do the same work: one takes a TinMetadata object, the
 * other takes each field as an argument. Both lock the active document, open one transaction,
 * write 17 positional values and commit. A later write with the same GUID replaces the earlier
 * record's data instead of adding a second entry, so the field order is the only schema a reader
 * has.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        /// <summary>
        /// Key of the sub-dictionary under the named objects dictionary; every TIN record written
        /// here lives beneath it, keyed by GUID.
        /// </summary>
        private const string DictName = "CYLAVIO_TIN_META";

        private static string tinMetadataKey;

        /// <summary>
        /// Stores the fields of meta. meta.Guid is both the Xrecord key and the first value, so two
        /// TinMetadata objects with the same Guid share one record and the last call wins.
        /// </summary>
        public static void StoreTINMetadata(TinMetadataHelper.TinMetadata meta)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The lock is taken before the transaction starts and released only after the
            // transaction is disposed, through the nested finally blocks, so the document stays
            // locked for the whole write.
            DocumentLock docLock = doc.LockDocument();
            try
            {
                // If anything throws before Commit, Dispose ends the transaction without
                // committing, so a sub-dictionary or record created earlier in the call is not
                // kept.
                Transaction tr = db.TransactionManager.StartTransaction();
                try
                {
                    // Opened for read and upgraded only when the sub-dictionary has to be added,
                    // so when it already exists the named objects dictionary is never opened for
                    // write.
                    DBDictionary extDict = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead, false);
                    DBDictionary tinDict;
                    if (!extDict.Contains(DictName))
                    {
                        extDict.UpgradeOpen();
                        tinDict = new DBDictionary();
                        ObjectId dictId = extDict.SetAt(DictName, tinDict);
                        // The new dictionary has to be registered with the transaction once SetAt
                        // has added it, so that it is kept with the committed changes.
                        tr.AddNewlyCreatedDBObject(tinDict, true);
                    }
                    else
                    {
                        // Opened for write because a new Xrecord may be added to it below.
                        tinDict = (DBDictionary)tr.GetObject(extDict.GetAt(DictName), OpenMode.ForWrite, false);
                    }

                    // Build ResultBuffer for this TIN
                    TypedValue[] values = new TypedValue[17];
                    // Values are positional: 0 to 2 are text, 3 and 4 are the Z range, 5 and 6 are
                    // counts, 7 to 12 are the two bounding box corners as X, Y, Z, 13 is the area,
                    // and 14 to 16 are the classification and ramp settings. Anything reading the
                    // record must use the same order and value types.
                    values[0] = new TypedValue((int)DxfCode.Text, meta.Guid);
                    values[1] = new TypedValue((int)DxfCode.Text, meta.Name);
                    values[2] = new TypedValue((int)DxfCode.Text, meta.LayerName);
                    values[3] = new TypedValue((int)DxfCode.Real, meta.MinZ);
                    values[4] = new TypedValue((int)DxfCode.Real, meta.MaxZ);
                    values[5] = new TypedValue((int)DxfCode.Int32, meta.NumTriangles);
                    values[6] = new TypedValue((int)DxfCode.Int32, meta.NumPoints);
                    values[7] = new TypedValue((int)DxfCode.Real, meta.MinPoint.X);
                    values[8] = new TypedValue((int)DxfCode.Real, meta.MinPoint.Y);
                    values[9] = new TypedValue((int)DxfCode.Real, meta.MinPoint.Z);
                    values[10] = new TypedValue((int)DxfCode.Real, meta.MaxPoint.X);
                    values[11] = new TypedValue((int)DxfCode.Real, meta.MaxPoint.Y);
                    values[12] = new TypedValue((int)DxfCode.Real, meta.MaxPoint.Z);
                    values[13] = new TypedValue((int)DxfCode.Real, meta.Area);
                    values[14] = new TypedValue((int)DxfCode.Int32, meta.ClassificationMode);
                    values[15] = new TypedValue((int)DxfCode.Int32, meta.NumClasses);
                    values[16] = new TypedValue((int)DxfCode.Int32, meta.ColorRampId);

                    ResultBuffer rb = new ResultBuffer(values);

                    // Replacing Data on the existing Xrecord keeps one entry under the same key
                    // instead of adding another.
                    if (tinDict.Contains(meta.Guid))
                    {
                        Xrecord existing = (Xrecord)tr.GetObject(tinDict.GetAt(meta.Guid), OpenMode.ForWrite);
                        existing.Data = rb;
                    }
                    else
                    {
                        Xrecord xrec = new Xrecord();
                        xrec.Data = rb;
                        tinDict.SetAt(meta.Guid, xrec);
                        tr.AddNewlyCreatedDBObject(xrec, true);
                    }

                    tr.Commit();
                }
                finally
                {
                    tr.Dispose();
                }
            }
            finally
            {
                docLock.Dispose();
            }
        }

        /// <summary>
        /// Does the same storage as the TinMetadata overload, but takes each field as a separate
        /// argument; guid is both the key and the first value. Any change to the value layout has
        /// to be made in both overloads so that records stay readable the same way.
        /// </summary>
        public static void StoreTINMetadata(string guid, string tinName, string layerName,
                                                   double minZ, double maxZ, int numTriangles,
                                                   int numPoints, Point3d minPoint, Point3d maxPoint,
                                                   double area, int classificationMode, int numClasses, int colorRampId)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            DocumentLock docLock = doc.LockDocument();
            try
            {
                Transaction tr = db.TransactionManager.StartTransaction();
                try
                {
                    DBDictionary extDict = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead, false);
                    DBDictionary tinDict;
                    if (!extDict.Contains(DictName))
                    {
                        extDict.UpgradeOpen();
                        tinDict = new DBDictionary();
                        ObjectId dictId = extDict.SetAt(DictName, tinDict);
                        tr.AddNewlyCreatedDBObject(tinDict, true);
                    }
                    else
                    {
                        tinDict = (DBDictionary)tr.GetObject(extDict.GetAt(DictName), OpenMode.ForWrite, false);
                    }

                    TypedValue[] values = new TypedValue[17];
                    values[0] = new TypedValue((int)DxfCode.Text, guid);
                    values[1] = new TypedValue((int)DxfCode.Text, tinName);
                    values[2] = new TypedValue((int)DxfCode.Text, layerName);
                    values[3] = new TypedValue((int)DxfCode.Real, minZ);
                    values[4] = new TypedValue((int)DxfCode.Real, maxZ);
                    values[5] = new TypedValue((int)DxfCode.Int32, numTriangles);
                    values[6] = new TypedValue((int)DxfCode.Int32, numPoints);
                    values[7] = new TypedValue((int)DxfCode.Real, minPoint.X);
                    values[8] = new TypedValue((int)DxfCode.Real, minPoint.Y);
                    values[9] = new TypedValue((int)DxfCode.Real, minPoint.Z);
                    values[10] = new TypedValue((int)DxfCode.Real, maxPoint.X);
                    values[11] = new TypedValue((int)DxfCode.Real, maxPoint.Y);
                    values[12] = new TypedValue((int)DxfCode.Real, maxPoint.Z);
                    values[13] = new TypedValue((int)DxfCode.Real, area);
                    values[14] = new TypedValue((int)DxfCode.Int32, classificationMode);
                    values[15] = new TypedValue((int)DxfCode.Int32, numClasses);
                    values[16] = new TypedValue((int)DxfCode.Int32, colorRampId);

                    ResultBuffer rb = new ResultBuffer(values);

                    if (tinDict.Contains(guid))
                    {
                        // With an existing key, the record's whole value list is replaced; no old
                        // values are merged in.
                        Xrecord existing = (Xrecord)tr.GetObject(tinDict.GetAt(guid), OpenMode.ForWrite);
                        existing.Data = rb;
                    }
                    else
                    {
                        Xrecord xrec = new Xrecord();
                        xrec.Data = rb;
                        tinDict.SetAt(guid, xrec);
                        tr.AddNewlyCreatedDBObject(xrec, true);
                    }

                    // Commit is the last step inside the try, so the dictionary creation and the
                    // record write are kept or dropped together.
                    tr.Commit();
                }
                finally
                {
                    tr.Dispose();
                }
            }
            finally
            {
                docLock.Dispose();
            }
        }
    }
}
