/*
 * Keeps serialized tables in drawing extension dictionaries, as one binary-chunk Xrecord per table
 * under the key "CYLAVIO_Tables_" plus the table name. Drawing-wide tables live on the model space
 * block table record. StoreTableInXRecord writes them there, and the two Retrieve methods read
 * them back through DrawingTableStore.TableJsonSerializer. UpdateEntityXRecord attaches a single
 * record to one entity, found by its hex handle, under the same key scheme. Writers lock the
 * active document and commit one transaction, so each write is applied as a whole.
 */
using LanlaZa.ApplicationServices;
using Singletons;
using CYLAVIO.Models.DataModel;
using System.Collections.Generic;
using System.Linq;

using IcDb = Teigha.DatabaseServices;

namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        /// <summary>
        /// Writes one record into the extension dictionary of the entity whose handle is given as
        /// hex text. If the handle matches no object, or the object is not an Entity, nothing is
        /// written but the empty transaction still commits.
        /// </summary>
        public static void UpdateEntityXRecord(string handle, SP_Record record)
        {
            // Works on the active document rather than a passed one, so the handle must belong to
            // that drawing.
            var doc = Application.DocumentManager.MdiActiveDocument;
            IcDb.Database db = doc.Database;

            using (LanlaZa.ApplicationServices.DocumentLock docLock = doc.LockDocument())
            using (IcDb.Transaction tr = db.TransactionManager.StartTransaction())
            {
                IcDb.ObjectId id = IcDb.ObjectId.Null;

                // Parses the handle as base 16, so "1A3" becomes 419; text that is not hex throws
                // before any lock work happens.
                IcDb.Handle objHandle = new IcDb.Handle(System.Convert.ToInt64(handle, 16));
                bool objectFound = db.TryGetObjectId(objHandle, out id);

                // The id check, not the returned flag, decides whether to continue; a failed
                // lookup leaves the id null.
                if (id != IcDb.ObjectId.Null)
                {
                    var entity = tr.GetObject(id, IcDb.OpenMode.ForWrite) as IcDb.Entity;

                    if (entity != null)
                    {
                        // Make sure the entity has an extension dictionary to hold the record
                        if (!entity.ExtensionDictionary.IsValid)
                            entity.CreateExtensionDictionary();

                        IcDb.DBDictionary extensionDictionary = tr.GetObject(entity.ExtensionDictionary, IcDb.OpenMode.ForWrite) as IcDb.DBDictionary;

                        // Does our target XRecord exist? Fetch or Create
                        byte[] bs = DrawingTableStore.TableJsonSerializer.SerializeRecord(record);
                        IcDb.Xrecord xRecord;

                        // An existing Xrecord for this table is reopened for write and
                        // overwritten, so each entity holds at most one record per table name.
                        if (extensionDictionary.Contains("CYLAVIO_Tables_" + record.TableName))
                        {
                            xRecord = tr.GetObject(extensionDictionary.GetAt("CYLAVIO_Tables_" + record.TableName), IcDb.OpenMode.ForWrite) as IcDb.Xrecord;
                        }
                        else
                        {
                            xRecord = new IcDb.Xrecord();
                            extensionDictionary.SetAt("CYLAVIO_Tables_" + record.TableName, xRecord);
                            // The new Xrecord must be registered with the transaction after SetAt
                            // so that it is saved on commit.
                            tr.AddNewlyCreatedDBObject(xRecord, true);
                        }

                        // Replaces any earlier data, leaving a buffer with a single BinaryChunk
                        // value that the readers expect at index 0.
                        xRecord.Data = new IcDb.ResultBuffer(
                           new IcDb.TypedValue((int)IcDb.DxfCode.BinaryChunk, bs)
                       );
                    }
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Collects every stored table from the model space extension dictionary whose key has the
        /// table prefix. It returns an empty list if there is no dictionary. Tables that
        /// deserialize with no data are left out.
        /// </summary>
        public static List<SP_DataTable> RetrieveTablesFromXRecord(this Document doc)
        {
            IcDb.Database db = doc.Database;
            List<SP_DataTable> list = new List<SP_DataTable>();

            // Read only: the transaction ends without Commit, which is fine since nothing is
            // changed.
            using (IcDb.Transaction tr = db.TransactionManager.StartTransaction())
            {
                IcDb.BlockTable bt = tr.GetObject(db.BlockTableId, IcDb.OpenMode.ForRead) as IcDb.BlockTable;
                IcDb.BlockTableRecord btr = tr.GetObject(bt[IcDb.BlockTableRecord.ModelSpace], IcDb.OpenMode.ForRead) as IcDb.BlockTableRecord;

                IcDb.ObjectId extDictId = btr.ExtensionDictionary;

                if (extDictId.IsValid)
                {
                    IcDb.DBDictionary extDict = tr.GetObject(btr.ExtensionDictionary, IcDb.OpenMode.ForRead) as IcDb.DBDictionary;

                    using (IcDb.DbDictionaryEnumerator iterator = extDict.GetEnumerator())
                    {
                        while (iterator.MoveNext())
                        {
                            IcDb.DBDictionaryEntry item = iterator.Entry;
                            if (item.Key.StartsWith("CYLAVIO_Tables_"))
                            {
                                var xRecord = tr.GetObject(extDict.GetAt(item.Key), IcDb.OpenMode.ForRead) as IcDb.Xrecord;

                                try
                                {
                                    // Only the first value of the buffer is read, matching the
                                    // single chunk the writers store.
                                    var values = xRecord.Data.AsArray().FirstOrDefault();
                                    byte[] bs = values.Value as byte[];

                                    var row = DrawingTableStore.TableJsonSerializer.DeserializeTable(bs);

                                    if (row.GetAllData().Length > 0)
                                    {
                                        list.Add(row);
                                    }
                                }
                                catch (Teigha.Runtime.Exception)
                                {
                                    // Entries that raise a Teigha runtime exception are skipped so
                                    // that one bad record does not stop the rest.
                                    continue;
                                }
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the named table, or null when model space has no extension dictionary or no
        /// entry under that key.
        /// </summary>
        public static SP_DataTable RetrieveTableFromXRecord(this Document doc, string tableName)
        {
            IcDb.Database db = doc.Database;
            SP_DataTable result = null;

            using (var docLock = doc.LockDocument())
            using (IcDb.Transaction tr = db.TransactionManager.StartTransaction())
            {
                IcDb.BlockTable bt = tr.GetObject(db.BlockTableId, IcDb.OpenMode.ForRead) as IcDb.BlockTable;
                IcDb.BlockTableRecord btr = tr.GetObject(bt[IcDb.BlockTableRecord.ModelSpace], IcDb.OpenMode.ForRead) as IcDb.BlockTableRecord;

                IcDb.ObjectId extDictId = btr.ExtensionDictionary;

                if (extDictId.IsValid)
                {
                    IcDb.DBDictionary extDict = tr.GetObject(btr.ExtensionDictionary, IcDb.OpenMode.ForRead) as IcDb.DBDictionary;

                    if (extDict.Contains("CYLAVIO_Tables_" + tableName))
                    {
                        var xRecord = (IcDb.Xrecord)tr.GetObject(extDict.GetAt("CYLAVIO_Tables_" + tableName), IcDb.OpenMode.ForRead);

                        var entry = xRecord.Data;
                        // Assumes the first buffer value is the byte array written by
                        // StoreTableInXRecord.
                        byte[] bs = (byte[])entry.AsArray()[0].Value;

                        result = DrawingTableStore.TableJsonSerializer.DeserializeTable(bs);
                    }
                }

                tr.Commit();
            }

            return result;
        }

        /// <summary>
        /// Saves a whole table on the model space block table record, creating its extension
        /// dictionary on first use.
        /// </summary>
        public static void StoreTableInXRecord(this Document doc, SP_DataTable table)
        {
            IcDb.Database db = doc.Database;

            using (var docLock = doc.LockDocument())
            using (IcDb.Transaction tr = db.TransactionManager.StartTransaction())
            {
                IcDb.BlockTable bt = tr.GetObject(db.BlockTableId, IcDb.OpenMode.ForWrite) as IcDb.BlockTable;
                IcDb.BlockTableRecord btr = tr.GetObject(bt[IcDb.BlockTableRecord.ModelSpace], IcDb.OpenMode.ForWrite) as IcDb.BlockTableRecord;

                IcDb.ObjectId extDictId = btr.ExtensionDictionary;

                // Only when no valid dictionary id exists is one released and then created, so
                // existing tables are kept.
                if (!extDictId.IsValid)
                {
                    btr.ReleaseExtensionDictionary();
                    btr.CreateExtensionDictionary();
                }

                var extDict = tr.GetObject(btr.ExtensionDictionary, IcDb.OpenMode.ForWrite) as IcDb.DBDictionary;

                // Create the Xrecord
                byte[] bs = DrawingTableStore.TableJsonSerializer.SerializeTable(table);
                var xRecord = new IcDb.Xrecord();
                xRecord.Data = new IcDb.ResultBuffer(
                    new IcDb.TypedValue((int)IcDb.DxfCode.BinaryChunk, bs)
                );

                // SetAt with a key already present replaces that entry, so storing a table again
                // overwrites the earlier copy.
                extDict.SetAt("CYLAVIO_Tables_" + table.TableName, xRecord);
                tr.AddNewlyCreatedDBObject(xRecord, true);

                tr.Commit();
            }
        }
    }
}
