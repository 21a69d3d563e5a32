/*
 * Rewrites and queries TIN data stored in the active drawing. UpdateTINMetadata finds an Xrecord
 * keyed by a GUID inside a named dictionary under the drawing's named objects dictionary. It
 * replaces that record's data with seventeen values taken from a TinMetadata.
 * getFacesAlongPolylineIDs runs a fence selection of 3DFACE entities along a polyline's points and
 * keeps only the faces whose TIN-app xdata carries the given GUID. Both methods lock the active
 * document and work inside a single transaction.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Application = LanlaZa.ApplicationServices.Application;
using CYLAVIO.Extensions;

namespace CYLAVIO.Helpers;

public static partial class TinMetadataHelper
{
    /// <summary>
    /// Does nothing when the dictionary or the GUID entry is missing. No entry is created, so the
    /// Xrecord must already exist for an update to take effect.
    /// </summary>
    public static void UpdateTINMetadata(string guid, TinMetadata meta)
    {
        Database db = HostApplicationServices.WorkingDatabase;
        LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

        using (DocumentLock acLckDoc = doc.LockDocument())
        {
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                DBDictionary NOD = acTrans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                if (NOD.Contains(CYLAVIO.Settings.XdataApps.TINMetadataDictName) != true)
                {
                    // Aborting before returning ends the transaction with no changes, and the
                    // using block then disposes it.
                    acTrans.Abort();
                    return;
                }
                DBDictionary CYLAVIO_Registery = acTrans.GetObject(NOD.GetAt(CYLAVIO.Settings.XdataApps.TINMetadataDictName), OpenMode.ForRead) as DBDictionary;
                if (CYLAVIO_Registery.Contains(guid) != true)
                {
                    acTrans.Abort();
                    return;
                }
                // Opened for write because its Data is replaced below.
                Xrecord xRecord = acTrans.GetObject(CYLAVIO_Registery.GetAt(guid), OpenMode.ForWrite) as Xrecord;
                // Position is the only label each value has in the record, so this order defines
                // the layout. Indices 0 to 4 hold the extents, 5 the spacing and 6 the angle.
                // Indices 7 to 9 hold the rotation point and 10 to 12 the grid origin. Indices 13
                // to 16 hold the row, column and face counts and the version.
                TypedValue[] values = new TypedValue[17]
                {
            new TypedValue(1000, meta.ExtentsMinX),
            new TypedValue(1000, meta.ExtentsMinY),
            new TypedValue(1000, meta.ExtentsMinZ),
            new TypedValue(1000, meta.ExtentsMaxX),
            new TypedValue(1000, meta.ExtentsMaxY),
            new TypedValue(1000, meta.GridSpacing),
            new TypedValue(1000, meta.RotationAngle),
            new TypedValue(1040, meta.RotationAboutPoint.X),
            new TypedValue(1040, meta.RotationAboutPoint.Y),
            new TypedValue(1040, meta.RotationAboutPoint.Z),
            new TypedValue(1040, meta.GridOrigin.X),
            new TypedValue(1040, meta.GridOrigin.Y),
            new TypedValue(1040, meta.GridOrigin.Z),
            new TypedValue(1000, meta.RowCount),
            new TypedValue(1000, meta.ColumnCount),
            new TypedValue(1000, meta.FaceCount),
            new TypedValue(1000, meta.Version),
                };
                ResultBuffer resultBuffer = new ResultBuffer(values);
                // Assigning Data replaces the whole previous contents rather than appending to
                // them.
                xRecord.Data = resultBuffer;
                acTrans.Commit();
            }
        }
    }

    /// <summary>
    /// Returns an empty collection when the polyline yields fewer than two points or when the fence
    /// selection does not return OK.
    /// </summary>
    public static Teigha.DatabaseServices.ObjectIdCollection getFacesAlongPolylineIDs(Teigha.DatabaseServices.Polyline l, string tinGuid)
    {
        LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

        Teigha.DatabaseServices.Database arxDb = doc.Database;
        LanlaZa.EditorInput.Editor ed = doc.Editor;
        Teigha.DatabaseServices.ObjectIdCollection faceIDs = new Teigha.DatabaseServices.ObjectIdCollection();
        // The filter limits the fence to 3DFACE entities, so other objects the polyline crosses
        // are left out.
        TypedValue[] values = { new TypedValue((int)DxfCode.Start, "3DFACE") };
        SelectionFilter selFilter = new SelectionFilter(values);
        Teigha.Geometry.Point3dCollection pts = l.get3DPointCollection();

        // A fence needs at least two points to form a segment.
        if (pts.Count < 2)
            return faceIDs;

        LanlaZa.EditorInput.PromptSelectionResult selRes = ed.SelectFence(pts, selFilter);
        if (selRes.Status == PromptStatus.OK)
        {
            using (LanlaZa.ApplicationServices.DocumentLock docLock = doc.LockDocument())
            using (Teigha.DatabaseServices.Transaction arxTrans = arxDb.TransactionManager.StartTransaction())
            {
                foreach (LanlaZa.EditorInput.SelectedObject item in selRes.Value)
                {
                    if (item is null)
                        continue;

                    if (item.ObjectId.IsErased)
                        continue;

                    // Check XData to ensure it belongs to this TIN
                    Teigha.DatabaseServices.ResultBuffer xd = item.ObjectId.getXdata(CYLAVIO.Settings.XdataApps.xDataTinApp);
                    if (xd is null) continue;

                    Teigha.DatabaseServices.TypedValue[] values_ = xd.AsArray();
                    // values[0] = app name
                    // values[2] = GUID
                    if (values_.Length < 3) continue;

                    Object guidAsObj = values_[2].Value;
                    // The as cast yields null for a non-string value. Null never equals a non-null
                    // tinGuid, so such faces are dropped.
                    string guid = guidAsObj as string;

                    if (guid == tinGuid)
                    {
                        // Store in collection
                        faceIDs.Add(item.ObjectId);
                    }
                }

                // Nothing is modified here; the commit just closes the read-only transaction
                // normally.
                arxTrans.Commit();
            }
        }
        return faceIDs;
    }
}
