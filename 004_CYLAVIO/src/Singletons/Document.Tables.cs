using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Enums;
using CYLAVIO.Extensions;
using CYLAVIO.Models.DataModel;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    /// <summary>
    /// The drawing's data tables that TableCommands and DrawingTableStore read and edit: each table
    /// is kept in the model space's extension dictionary under "CYLAVIO_Tables_" and its name, as
    /// the JSON of DrawingTableStore.TableJsonSerializer in one binary chunk; an entity carries a
    /// table under the table's name (DrawingTableStore.AttachTableToSelection).
    /// </summary>
    internal static class DocumentTables
    {
        private const string Prefix = "CYLAVIO_Tables_";

        /// <summary>The stored table named parseFrom, when it holds a field named tagKey.</summary>
        public static SP_DataTable FindDataTable(this Document doc, string parseFrom, string tagKey)
        {
            SP_DataTable table = doc.RetrieveTableFromXRecord(parseFrom);
            return table != null && table.Fields.Any(f => f.Name == tagKey) ? table : null;
        }

        public static bool DataTableFieldExists(this Document doc, string tableName, string fieldName)
        {
            SP_DataTable table = doc.RetrieveTableFromXRecord(tableName);
            return table != null && table.Fields.Any(f => f.Name == fieldName);
        }

        /// <summary>Moves the source field to the place of the target field.</summary>
        public static bool ReorderDataTableFields(this Document doc, string tableName, SP_Field source, SP_Field target)
        {
            SP_DataTable table = doc.RetrieveTableFromXRecord(tableName);
            if (table == null) return false;
            int from = table.Fields.FindIndex(f => f.Name == source.Name);
            int to = table.Fields.FindIndex(f => f.Name == target.Name);
            if (from < 0 || to < 0) return false;
            SP_Field field = table.Fields[from];
            table.Fields.RemoveAt(from);
            table.Fields.Insert(to, field);
            doc.StoreTableInXRecord(table);
            return true;
        }

        /// <summary>One record per model-space entity carrying the table, with the fields' default values.</summary>
        public static List<SP_Record> GetEntitiesFromDataTable(this Document doc, string tableName)
        {
            var records = new List<SP_Record>();
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                var ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    var entity = tr.GetObject(id, OpenMode.ForRead) as Entity;
                    if (entity == null || entity.ExtensionDictionary.IsNull) continue;
                    var dict = (DBDictionary)tr.GetObject(entity.ExtensionDictionary, OpenMode.ForRead);
                    if (!dict.Contains(tableName)) continue;
                    SP_DataTable table = Read(tr, dict.GetAt(tableName));
                    var record = new SP_Record { Id = entity.Handle.ToString(), EntityId = entity.Handle.ToString(), TableName = tableName };
                    foreach (SP_Field field in table.Fields)
                        record.Values[field.Name] = field.DefaultValue;
                    records.Add(record);
                }
            }
            return records;
        }

        private static DBDictionary ModelSpaceDictionary(Database db, Transaction tr, bool create)
        {
            var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
            var ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], create ? OpenMode.ForWrite : OpenMode.ForRead);
            if (ms.ExtensionDictionary.IsNull)
            {
                if (!create) return null;
                ms.CreateExtensionDictionary();
            }
            return (DBDictionary)tr.GetObject(ms.ExtensionDictionary, create ? OpenMode.ForWrite : OpenMode.ForRead);
        }

        private static SP_DataTable Read(Transaction tr, ObjectId xRecordId)
        {
            var xRecord = (Xrecord)tr.GetObject(xRecordId, OpenMode.ForRead);
            return DrawingTableStore.TableJsonSerializer.DeserializeTable((byte[])xRecord.Data.AsArray()[0].Value);
        }
    }
}
