/*
 * Extension methods on Document that keep data in Xrecords: table schemas are stored as binary
 * JSON under "TABLE_" plus the table name in model space's extension dictionary, per-entity
 * records go in each entity's own extension dictionary, and arbitrary ResultBuffers go under named
 * dictionaries in the named objects dictionary. Each public method locks the document and opens
 * one transaction. Leaving before Commit, by return or by exception, disposes the transaction
 * uncommitted, so its changes are rolled back. Field deletion combines LoadSPTable and
 * UpdateSPTable with private helpers that clean up records or drop the whole table entry.
 */
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.DataModel;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Newtonsoft.Json;
using static UI.LogPanelControl;
using static UI.DAO.LogAgent;
using static UI.Public.Common.CommonDatabase;
using static UI.Enums.EnumCommon;

namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        // Phương thức cập nhật field trong bảng dữ liệu trong Xrecord
        public static bool ModifyFieldInTableInXRecord(this Document doc, string tableName, SP_Field oldField, SP_Field newField)
        {
            // Returns false, committing nothing, when model space has no extension dictionary,
            // when the "TABLE_" key is absent, or when no field has oldField's name. Otherwise
            // only the matched field's name, type and description are replaced.
            var db = doc.GetDatabase();
            using (var documentLock = doc.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                {
                    BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord modelSpaceRtn = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;

                    ObjectId idDict = modelSpaceRtn.ExtensionDictionary;
                    if (idDict.IsValid)
                    {
                        DBDictionary dictRtn = trans.GetObject(modelSpaceRtn.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;
                        if (dictRtn.Contains("TABLE_" + tableName))
                        {
                            Xrecord xRecordRtn = (Xrecord)trans.GetObject(dictRtn.GetAt("TABLE_" + tableName), OpenMode.ForWrite);

                            ResultBuffer rb = xRecordRtn.Data;
                            byte[] bytesValue = (byte[])rb.AsArray()[2].Value;
                            var existingTable = DrawingTableStore.TableJsonSerializer.DeserializeTable(bytesValue);
                            // The match is an exact, case-sensitive comparison on FieldName, and
                            // only the first matching field is changed.
                            var oldFieldInTable = existingTable.Fields.FirstOrDefault(f => f.FieldName == oldField.FieldName);
                            if(oldFieldInTable != null)
                            {
                                oldFieldInTable.FieldName = newField.FieldName;
                                oldFieldInTable.FieldType = newField.FieldType;
                                oldFieldInTable.Description = newField.Description;

                                byte[] updatedData = DrawingTableStore.TableJsonSerializer.SerializeTable(existingTable);

                                // SetAt under the existing key points the dictionary entry at the
                                // new Xrecord, which must be registered with
                                // AddNewlyCreatedDBObject before commit.
                                Xrecord updatedXrecord = new Xrecord();
                                TypedValue[] updatedValues = rb.AsArray();
                                updatedValues[2] = new TypedValue((int)DxfCode.Binary, updatedData);
                                updatedXrecord.Data = new ResultBuffer(updatedValues);

                                ObjectId oldEntityInDictId = dictRtn.GetAt("TABLE_" + tableName);
                                ObjectId newEntityInDictId = dictRtn.SetAt("TABLE_" + tableName, updatedXrecord);

                                trans.AddNewlyCreatedDBObject(updatedXrecord, true);

                                // Commit happens only on this path; every false return leaves the
                                // drawing unchanged.
                                trans.Commit();

                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public static void DeleteFieldInTableAndRecords(this Document doc, string tableName, string fieldNameToDelete)
        {
            // Throws when the table does not exist. A field name that is not found is not an
            // error: the schema is saved as is and the records are still passed to
            // deleteFieldInRecord. For example, with fields A and B, deleting B saves [A].
            // Deleting A next empties the list, so the table's storage is removed instead of
            // saving an empty schema.
            var db = doc.GetDatabase();
            using (var documentLock = doc.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                {
                    var existingTable = doc.LoadSPTable(tableName);
                    if (existingTable == null)
                    {
                        throw new Exception($"Bảng {tableName} không tồn tại.");
                    }

                    var fieldToDelete = existingTable.Fields.FirstOrDefault(f => f.FieldName == fieldNameToDelete);
                    if (fieldToDelete != null)
                    {
                        var isRemoved = existingTable.Fields.Remove(fieldToDelete);
                    }

                    bool isTableEmpty = existingTable.Fields.Any() == false;
                    if (isTableEmpty)
                    {
                        deleteXRecordInXDataAndDictionary(doc, trans, tableName);
                    }
                    else
                    {
                        doc.UpdateSPTable(existingTable);

                        deleteFieldInRecord(doc, trans, tableName, fieldNameToDelete);
                    }

                    trans.Commit();
                }
            }
            return;
        }

        /// <summary>
        /// Turns the record into JSON text, then ASCII bytes; DeserializeRecord below reverses the
        /// same two steps.
        /// </summary>
        private static byte[] SerializeRecord(SP_Record sP_Record)
        {
            string rs = JsonConvert.SerializeObject(sP_Record);
            return Encoding.ASCII.GetBytes(rs);
        }

        private static SP_Record DeserializeRecord(byte[] bytes)
        {
            string rs = Encoding.ASCII.GetString(bytes);
            return JsonConvert.DeserializeObject<SP_Record>(rs);
        }

        /// <summary>
        /// Writes the record into the entity's extension dictionary under "TABLE_" plus
        /// record.EntityId, not the entityId argument, creating the dictionary first if needed. An
        /// existing entry under that key is replaced. If entityId does not open as an Entity,
        /// nothing is committed.
        /// </summary>
        public static void StoreRecordInXRecord(this Document doc, ObjectId entityId, SP_Record record)
        {
            var db = doc.GetDatabase();
            using (var documentLock = doc.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                {
                    var entity = trans.GetObject(entityId, OpenMode.ForWrite) as Entity;
                    if (entity != null)
                    {
                        var dictId = entity.ExtensionDictionary;
                        if (dictId.IsValid == false)
                        {
                            entity.CreateExtensionDictionary();
                        }

                        DBDictionary dict = trans.GetObject(entity.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

                        // Uses the shared DrawingTableStore serializer, not the private
                        // SerializeRecord above.
                        byte[] data = DrawingTableStore.TableJsonSerializer.SerializeRecord(record);

                        Xrecord updatedXrecord = new Xrecord();

                        updatedXrecord.Data = new ResultBuffer(
                            new TypedValue((int)DxfCode.Binary, data));

                        // The single Binary value here is the record's whole payload.
                        var rel = dict.SetAt("TABLE_" + record.EntityId, updatedXrecord);
                        trans.AddNewlyCreatedDBObject(updatedXrecord, true);

                        trans.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Erases the entry xrecName inside the named dictionary dictName. A missing dictionary or
        /// entry is silently ignored, the transaction still commits, and the containing dictionary
        /// is kept even when emptied.
        /// </summary>
        public static void RemoveXRecord(this Document doc, string dictName, string xrecName)
        {
            var db = doc.GetDatabase();
            using (var documentLock = doc.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                {
                    DBDictionary dbDict = (DBDictionary)trans.GetObject(doc.GetDatabase().NamedObjectsDictionaryId, OpenMode.ForRead);

                    if (dbDict.Contains(dictName))
                    {
                        DBDictionary dict = (DBDictionary)trans.GetObject(dbDict.GetAt(dictName), OpenMode.ForWrite);
                        dict.UpgradeOpen();
                        if (dict.Contains(xrecName))
                        {
                            DBObject xrec = trans.GetObject(dict.GetAt(xrecName), OpenMode.ForWrite);
                            xrec.Erase();
                        }
                    }

                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Upsert: creates the named dictionary and the Xrecord when missing, then replaces the
        /// Xrecord's data with the given buffer.
        /// </summary>
        public static void SetXrecord(this Document doc, string dictName, string xrecName, ResultBuffer data)
        {
            var db = doc.GetDatabase();
            using (var documentLock = doc.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                {
                    DBDictionary dbDict = (DBDictionary)trans.GetObject(doc.GetDatabase().NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary dict;

                    if (dbDict.Contains(dictName))
                    {
                        dict = (DBDictionary)trans.GetObject(dbDict.GetAt(dictName), OpenMode.ForWrite);
                    }
                    else
                    {
                        dict = new DBDictionary();
                        // The named objects dictionary is opened for read and upgraded only when a
                        // new child dictionary must be added to it.
                        dbDict.UpgradeOpen();
                        ObjectId dictId = dbDict.SetAt(dictName, dict);
                        trans.AddNewlyCreatedDBObject(dict, true);
                    }

                    Xrecord xrec;

                    if (dict.Contains(xrecName))
                    {
                        xrec = (Xrecord)trans.GetObject(dict.GetAt(xrecName), OpenMode.ForWrite);
                    }
                    else
                    {
                        xrec = new Xrecord();
                        // SetAt needs the dictionary open for write; when it is not, it is
                        // reopened for write through the transaction before the new Xrecord is
                        // added.
                        if (dict.IsWriteEnabled == false)
                        {
                            DBObject writer = trans.GetObject(dict.ObjectId, OpenMode.ForWrite);
                        }
                        ObjectId xrecId = dict.SetAt(xrecName, xrec);
                        trans.AddNewlyCreatedDBObject(xrec, true);
                    }

                    // Set after the Xrecord is in the dictionary, on both paths, so an existing
                    // entry's content is fully replaced rather than merged.
                    xrec.Data = data;

                    trans.Commit();
                }
            }
        }
    }
}
