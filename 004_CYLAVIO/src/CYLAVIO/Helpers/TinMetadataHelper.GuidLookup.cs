/*
 * Finds TIN data through a dictionary under the drawing's named-objects dictionary, where each
 * GUID key maps to an Xrecord whose second value is a layer name. One method uses that layer to
 * narrow model-space entities of class GTC_TRABENTITY, then keeps those whose TIN xdata carries
 * the GUID as its third value, showing a progress window while matching. Another method flips that
 * layer's off state, and a third returns the layer name alone. All three work on the active
 * document.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using CYLAVIO.Settings;
using Application = LanlaZa.ApplicationServices.Application;
namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {

        /// <summary>
        /// Reads without locking the document and returns an empty collection in several cases: the
        /// metadata dictionary is missing, the GUID entry is missing, no string layer name is
        /// found, or the user cancels.
        /// </summary>
        public static ObjectIdCollection getTriangleIdsByGUIDNoLock(string guid)
        {
            ObjectIdCollection entities = new ObjectIdCollection();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            string layerName = null;


            Document doc = Application.DocumentManager.MdiActiveDocument;
            List<(ObjectId entityId, string triangleId)> candidateTriangleIds = new List<(ObjectId entityId, string triangleId)>();
            using (var tr1 = db.TransactionManager.StartTransaction())
            {
                var tinMetadata = (DBDictionary)tr1.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (!tinMetadata.Contains(XdataApps.TINMetadataDictName))
                    return entities;

                var tins = (DBDictionary)tr1.GetObject(tinMetadata.GetAt(XdataApps.TINMetadataDictName), OpenMode.ForRead);
                if (!tins.Contains(guid))
                    return entities;

                var xrec = (Xrecord)tr1.GetObject(tins.GetAt(guid), OpenMode.ForRead);
                TypedValue[] data = xrec.Data.AsArray();

                // Only a string-typed second value is taken as the layer name. Any other type
                // leaves layerName null, so the check after this transaction returns the empty
                // collection.
                if (data.Length >= 2 && (int)data[1].TypeCode == (int)DxfCode.ExtendedDataAsciiString)
                {
                    layerName = ((string)data[1].Value);
                }

                tr1.Commit();
            }

            if (string.IsNullOrEmpty(layerName)) return entities;
            using (var trFilter = db.TransactionManager.StartTransaction())
            {
                candidateTriangleIds = new List<(ObjectId entityId, string triangleId)>();

                var entities2 = (BlockTable)trFilter.GetObject(db.BlockTableId, OpenMode.ForRead);
                var model = (BlockTableRecord)trFilter.GetObject(entities2[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                using (var iter = model.GetEnumerator())
                {
                    while (iter.MoveNext())
                    {
                        var entityId = iter.Current;
                        // Testing the class name on the ObjectId skips opening entities of other
                        // classes. The comparison ignores case, as does the layer test below.
                        if (!entityId.ObjectClass.Name.Equals("GTC_TRABENTITY", StringComparison.OrdinalIgnoreCase))
                            continue;
                        var entity = trFilter.GetObject(entityId, OpenMode.ForRead) as Entity;
                        if (entity == null)
                            continue;
                        if (!(entity).Layer.Equals(layerName, StringComparison.OrdinalIgnoreCase))
                            continue;
                        var xdata = entity.GetXDataForApplication(XdataApps.xDataTinApp);
                        if (xdata == null)
                            continue;

                        TypedValue[] xData = xdata.AsArray();
                        // The third xdata value must be a string. Entities with shorter or
                        // differently typed TIN xdata are skipped silently.
                        if (xData.Length >= 3 && (int)xData[2].TypeCode == (int)DxfCode.ExtendedDataAsciiString)
                        {
                            candidateTriangleIds.Add((entityId, ((string)xData[2].Value)));
                        }
                    }
                }
                trFilter.Commit();
            }

            var prog = ProgressWindowService.Instance;
            prog.Show(CYLAVIO.Views.LanguageManager.GetString("trianglesSelecting"));
            try
            {
                int total = candidateTriangleIds.Count;
                int current = 0;
                foreach (var item in candidateTriangleIds)
                {
                    // Cancelling discards matches found so far and returns a new empty collection.
                    // The finally block still disposes the window.
                    if (prog.IsCancelled) return new ObjectIdCollection();

                    // This match is an ordinal, case-sensitive string comparison, unlike the layer
                    // and class checks above.
                    if (item.triangleId == guid)
                    {
                        entities.Add(item.entityId);
                    }
                    current += 1;
                    // The bar fills only to 50 by the last candidate. For example, 3 of 4 gives
                    // (int)(0.75 * 50) = 37. The loop body runs only when candidates exist, so
                    // total is never zero here.
                    int percent = (int)(current / (double)total * 50);
                    prog.UpdateProgress(percent);
                }
                prog.Close();
            }
            finally
            {
                prog?.Dispose();
            }
            return entities;
        }
        /// <summary>
        /// Flips IsOff on the GUID's layer, so two calls restore the original state. The layer
        /// lookup takes and releases its own document lock before this method's lock is taken.
        /// </summary>
        public static void ChangeVisibilityByGUID(string guid)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            string layerName = getLayerNameFromGUID(guid);
            if (string.IsNullOrEmpty(layerName))
                return;

            using (DocumentLock docLock = doc.LockDocument())
            {
                using (var trLayer = db.TransactionManager.StartTransaction())
                {
                    var layerTable = (LayerTable)trLayer.GetObject(db.LayerTableId, OpenMode.ForWrite);
                    // A missing layer returns before Commit, so nothing changes and the regen
                    // below is not reached.
                    if (!layerTable.Has(layerName))
                        return;

                    var layerId = layerTable[layerName];
                    var layer = (LayerTableRecord)trLayer.GetObject(layerId, OpenMode.ForWrite);
                    layer.IsOff = !layer.IsOff;

                    trLayer.Commit();
                }
            }
            // Runs after the lock and transaction are released, so the redrawn view reflects the
            // committed layer state.
            doc.Editor.Regen();
        }
        /// <summary>
        /// Returns null when the dictionary or GUID entry is missing, or when the Xrecord has fewer
        /// than two values. Unlike the lookup above, it does not check the value's type, so the
        /// cast throws InvalidCastException if the second value is not a string. The transaction is
        /// disposed without Commit, which aborts it; nothing was modified.
        /// </summary>
        public static string getLayerNameFromGUID(string guid)
        {
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            var doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (var tr1 = db.TransactionManager.StartTransaction())
                {
                    var tinMetadata = (DBDictionary)tr1.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    if (!tinMetadata.Contains(XdataApps.TINMetadataDictName))
                        return null;

                    var tins = (DBDictionary)tr1.GetObject(tinMetadata.GetAt(XdataApps.TINMetadataDictName), OpenMode.ForRead);
                    if (!tins.Contains(guid))
                        return null;

                    var xrec = (Xrecord)tr1.GetObject(tins.GetAt(guid), OpenMode.ForRead);
                    TypedValue[] data = xrec.Data.AsArray();

                    if (data.Length >= 2)
                    {
                        return ((string)data[1].Value);
                    }
                    return null;
                }
            }
        }


    }

}
