/*
 * Stores point groups in a drawing's named objects dictionary and reads them back.
 * CreatePointGroup appends the group number to an index Xrecord under a fixed entry name. It then
 * writes four Xrecords whose keys join that number with four suffixes from PointGroupSettings:
 * main data, point style, label style and scale. ReadAllPointGroups walks the index, rebuilds each
 * key by the same concatenation and builds a PointGroup from whichever of the four records exist.
 * Both methods lock the document and open one transaction, and dispose both in finally blocks.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        /// <summary>
        /// Writes to the active document, not to a passed one. The scale argument is stored only in
        /// the main data record, while the separate scale record takes pg.Scale(), and only that
        /// scale record is read back.
        /// </summary>
        public static void CreatePointGroup(PointGroup pg, double scale)
        {

            // The number is the key stem for every record. Calling this twice with the same number
            // appends it to the index again, so ReadAllPointGroups would then return that group
            // twice.
            var pgNumber = pg.Number();

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            string pgEntryName = PointGroupSettings.PointGroupEntryName;

            // The lock is held for the whole write and released in the outer finally even if the
            // transaction throws.
            DocumentLock documentLock = doc.LockDocument();

            try
            {
                Transaction t = db.TransactionManager.StartTransaction();

                try
                {
                    DBDictionary nod = (DBDictionary)t.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);

                    var values = new List<TypedValue>();

                    nod.CheckOrOpenForWrite();

                    // The index holds one ASCII-string value per stored group number. If it
                    // exists, the new number goes after the existing ones; otherwise a one-value
                    // index is created.
                    if (nod.Contains(pgEntryName))
                    {
                        ObjectId xrecordId = nod.GetAt(pgEntryName);
                        Xrecord xrecord = (Xrecord)t.GetObject(xrecordId, OpenMode.ForWrite);

                        // Any exception while copying the existing values is swallowed, leaving
                        // the list empty, so the index is then rewritten holding only the new
                        // number.
                        try
                        {
                            if (xrecord.Data != null)
                                values.AddRange(xrecord.Data.AsArray());
                        }
                        catch (Exception)
                        {
                        }
                        values.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, pgNumber));
                        // Assigning a new ResultBuffer replaces the whole list, which is why the
                        // old values are copied in first.
                        xrecord.Data = new ResultBuffer(values.ToArray());
                    }
                    else
                    {
                        Xrecord xRecord = new Xrecord();
                        xRecord.Data = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataAsciiString, pgNumber));
                        nod.SetAt(pgEntryName, xRecord);

                        // New objects must be added to the transaction after SetAt so that they
                        // are kept on commit.
                        t.AddNewlyCreatedDBObject(xRecord, true);
                    }

                    // Each key is the group number followed by a suffix setting, for example
                    // number "3" plus PointGroupSuffix for the main data record.
                    // ReadAllPointGroups rebuilds the keys the same way from the index text.
                    var pgSuffix = pg.Number() + PointGroupSettings.PointGroupSuffix;
                    var pgPointStyleSuffix = pg.Number() + PointGroupSettings.PointGroupPointStyleSuffix;
                    var pgLableStyleSuffix = pg.Number() + PointGroupSettings.PointGroupLableStyleSuffix;
                    var pgScaleSuffix = pg.Number() + PointGroupSettings.PointGroupScaleSuffix;

                    //Data records
                    var record = new Xrecord();
                    // Positions matter to the reader, which takes index 2 as angle movement data
                    // and index 3 as angle movement value. Here index 2 holds the point style key
                    // and index 3 holds pg.Point, and indices 0, 1 and 4 are not read back.
                    record.Data = new ResultBuffer(
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, pg.Json()),
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, pgPointStyleSuffix),
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, pgPointStyleSuffix),
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, pg.Point),
                        new TypedValue((int)DxfCode.ExtendedDataReal, scale)
                    );

                    nod.SetAt(pgSuffix, record);
                    t.AddNewlyCreatedDBObject(record, true);

                    //Point Style
                    var pointStyleRecord = new Xrecord();
                    pointStyleRecord.Data = new ResultBuffer(
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, pg.ActivePointStyle().PointSource()));

                    nod.SetAt(pgPointStyleSuffix, pointStyleRecord);
                    t.AddNewlyCreatedDBObject(pointStyleRecord, true);

                    // Label Style
                    var labelStyleRecord = new Xrecord();
                    labelStyleRecord.Data = new ResultBuffer(
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, pg.ActiveLabelStyle().LabelText()));

                    nod.SetAt(pgLableStyleSuffix, labelStyleRecord);
                    t.AddNewlyCreatedDBObject(labelStyleRecord, true);

                    // Scale
                    var scalRecord = new Xrecord();
                    // The reader takes index 0 of this record as the scale and uses 1.0 when the
                    // record is absent.
                    scalRecord.Data = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataReal, pg.Scale()));
                    
                    nod.SetAt(pgScaleSuffix, scalRecord);
                    t.AddNewlyCreatedDBObject(scalRecord, true);
                    
                    // Without Commit, disposing the transaction in finally would abort it and none
                    // of the records would be saved.
                    t.Commit();
                }
                finally
                {
                    if (t != null) t.Dispose();
                }
            }
            finally
            {
                if (documentLock != null) documentLock.Dispose();
            }
        }

        /// <summary>
        /// Reads from the given document rather than the active one. It returns an empty list when
        /// the document has no database, and otherwise returns groups in index order.
        /// </summary>
        public static List<PointGroup> ReadAllPointGroups(LanlaZa.ApplicationServices.Document doc)
        {
            var suffixes = new List<string>();
            var pointGroups = new List<PointGroup>();
            Database db = doc.Database;

            if (db == null) return pointGroups;

            DocumentLock documentLock = doc.LockDocument();

            try
            {
                // This transaction is never committed; it is used only for reading.
                Transaction t = db.TransactionManager.StartTransaction();

                try
                {
                    
                    DBDictionary nod = (DBDictionary)t.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                    
                    if (nod.Contains(PointGroupSettings.PointGroupEntryName))
                    {
                        Xrecord indexRecord = (Xrecord)t.GetObject(nod.GetAt(PointGroupSettings.PointGroupEntryName), OpenMode.ForRead);
                        // Each index value's text becomes a key stem. A missing index leaves the
                        // stem list empty, so no groups are returned.
                        if (indexRecord.Data != null)
                            foreach (TypedValue tv in indexRecord.Data.AsArray())
                                suffixes.Add(tv.Value.ToString());
                    }

                    foreach (var suffix in suffixes)
                    {
                        var pgSuffix = suffix + PointGroupSettings.PointGroupSuffix;
                        var pgPointStyleSuffix = suffix + PointGroupSettings.PointGroupPointStyleSuffix;
                        var pgLableStyleSuffix = suffix + PointGroupSettings.PointGroupLableStyleSuffix;
                        var pgScaleSuffix = suffix + PointGroupSettings.PointGroupScaleSuffix;
                        var pgAngleMovementValue = "";
                        var pgAngleMovementData = "";


                        // A main data record holding fewer than four values makes the indexing
                        // below throw, and the exception leaves the method through the finally
                        // blocks.
                        if (nod.Contains(pgSuffix))
                        {
                            ObjectId recordValues = (ObjectId)nod.GetAt(pgSuffix);
                            Xrecord pgsData = (Xrecord)t.GetObject(recordValues, OpenMode.ForRead);

                            var values = new List<TypedValue>();

                            if (pgsData.Data != null)
                                values.AddRange(pgsData.Data.AsArray());

                            var dataForGroup = values[2];
                            pgAngleMovementData = dataForGroup.Value.ToString();

                            dataForGroup = values[3];
                            pgAngleMovementValue = dataForGroup.Value.ToString();
                        }

                        // The default of 1.0 applies when no scale record exists for this group.
                        var pgScale = 1.0;
                        if (nod.Contains(pgScaleSuffix))
                        {
                            ObjectId recordValues = (ObjectId)nod.GetAt(pgScaleSuffix);
                            Xrecord pgsData = (Xrecord)t.GetObject(recordValues, OpenMode.ForRead);

                            var values = new List<TypedValue>();

                            if (pgsData.Data != null)
                                values.AddRange(pgsData.Data.AsArray());

                            var dataForGroup = values[0];
                            // The stored real is converted through its text form.
                            pgScale = Convert.ToDouble(dataForGroup.Value.ToString());
                        }


                        // Styles are applied after construction through the objects returned by
                        // ActivePointStyle and ActiveLabelStyle.
                        var pg = new PointGroup(
                            suffix,
                            pgAngleMovementValue,
                            pgAngleMovementData,
                            pgScale
                        );

                        // Point Style
                        if (nod.Contains(pgPointStyleSuffix))
                        {
                            ObjectId pointStyleValues = (ObjectId)nod.GetAt(pgPointStyleSuffix);
                            Xrecord pgsPointStyleData = (Xrecord)t.GetObject(pointStyleValues, OpenMode.ForRead);

                            var pointStyeValues = new List<TypedValue>();

                            if (pgsPointStyleData.Data != null)
                                pointStyeValues.AddRange(pgsPointStyleData.Data.AsArray());

                            PointGroupPointStyle ps = pg.ActivePointStyle();
                            // Only the first value is used, and an empty record makes this
                            // indexing throw.
                            var pointStyleData = pointStyeValues[0];
                            ps.PointSource(pointStyleData.Value.ToString());
                        }


                        // Label Style

                        if (nod.Contains(pgLableStyleSuffix))
                        {
                            ObjectId labelStyleValues = (ObjectId)nod.GetAt(pgLableStyleSuffix);
                            Xrecord pgsLabelStyleData = (Xrecord)t.GetObject(labelStyleValues, OpenMode.ForRead);

                            var labelStyleValue = new List<TypedValue>();

                            if (pgsLabelStyleData.Data != null)
                                labelStyleValue.AddRange(pgsLabelStyleData.Data.AsArray());

                            PointGroupLabelStyle ls = pg.ActiveLabelStyle();
                            var labelStyleData = labelStyleValue[0];
                            // Only the first value of the label style record is used, and an empty
                            // record makes the indexing above throw.
                            ls.LabelText(labelStyleData.Value.ToString());
                        }

                        // A group is added for every index entry even when none of its records
                        // exist, in which case it has empty angle strings and scale 1.0.
                        pointGroups.Add(pg);
                    }
                   
                } 
                finally
                {
                    if (t != null) t.Dispose();
                }
            }
            finally
            {
                if (documentLock != null) documentLock.Dispose();
            }

            return pointGroups;
        }
    }
}
