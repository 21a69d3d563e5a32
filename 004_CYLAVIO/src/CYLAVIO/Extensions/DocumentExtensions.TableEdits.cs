using System;
using System.Linq;
using CYLAVIO.Enums;
using CYLAVIO.Models.DataModel;
using Singletons;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        /// <summary>
        /// Renomeia uma tabela existente no desenho ativo
        /// </summary>
        /// <param name="doc">documento ativo no AutoCAD</param>
        /// <param name="oldTableName">Nome antigo da tabela</param>
        /// <param name="newTableName">Nome novo da tabela</param>
        public static SP_DataTable RenameTableInXRecord(this Document doc, string oldTableName, string newTableName)
        {
            Database db = doc.Database;
            var result = new SP_DataTable();
            using (var _ = doc.LockDocument())
            using (var t = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord ms = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                ObjectId msId = ms.ExtensionDictionary;

                // Model space may have no extension dictionary; in that case nothing is read or
                // written and the empty result is returned.
                if (msId.IsValid)
                {
                    DBDictionary nod = t.GetObject(ms.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

                    // Each table is stored under the key "CYLAVIO_Tables_" followed by its name, so
                    // the dictionary key and the stored Name must stay in step.
                    if (nod.Contains("CYLAVIO_Tables_" + oldTableName))
                    {
                        Xrecord data = (Xrecord)t.GetObject(nod.GetAt("CYLAVIO_Tables_" + oldTableName), OpenMode.ForRead);
                        ResultBuffer rb = data.Data;
                        // The serialized table is the one typed value of the record's buffer, as
                        // StoreTableInXRecord writes it.
                        byte[] rbToByteArr = (byte[])rb.AsArray()[0].Value;

                        result = DrawingTableStore.TableJsonSerializer.DeserializeTable(rbToByteArr);

                        result.Name = newTableName;

                        byte[] updatedByteArr = DrawingTableStore.TableJsonSerializer.SerializeTable(result);
                        Xrecord dataUpdated = new Xrecord();

                        dataUpdated.Data = new ResultBuffer(new TypedValue(Convert.ToInt32(DxfCode.BinaryChunk), updatedByteArr));

                        // The record is replaced rather than edited in place, and it moves to a
                        // new key, because the lookup uses the key and not the Name inside the
                        // table.
                        nod.Remove("CYLAVIO_Tables_" + oldTableName);
                        ObjectId newId = nod.SetAt("CYLAVIO_Tables_" + newTableName, dataUpdated);

                        // The new Xrecord becomes part of the drawing only after SetAt gives it an
                        // owner and the transaction registers it, so this call must follow SetAt.
                        t.AddNewlyCreatedDBObject(dataUpdated, true);
                        // The commit happens only when the old table exists. Otherwise the
                        // transaction is disposed uncommitted and the drawing is left untouched.
                        t.Commit();
                    }
                }
            }
            // When no table with the old name exists, this is the freshly created, empty
            // SP_DataTable rather than null.
            return result;
        }

        /// <summary>
        /// Remove uma tabela existente no desenho ativo
        /// </summary>
        /// <param name="doc">documento ativo no AutoCAD</param>
        /// <param name="tableName">Nome da tabela a ser removida</param>
        public static Boolean DeleteTableFromXRecord(this Document doc, string tableName)
        {
            Database db = doc.Database;
            using (var _ = doc.LockDocument())
            using (var t = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord ms = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                ObjectId msId = ms.ExtensionDictionary;

                if (msId.IsValid)
                {
                    DBDictionary nod = t.GetObject(ms.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

                    if (nod.Contains("CYLAVIO_Tables_" + tableName))
                    {
                        // Only the dictionary entry for this table is removed; any other
                        // "CYLAVIO_Tables_" entries stay as they are.
                        nod.Remove("CYLAVIO_Tables_" + tableName);
                        t.Commit();

                        return true;
                    }
                }
            }
            // False means that either there is no extension dictionary or no table has this name,
            // and nothing was changed.
            return false;
        }

        /// <summary>
        /// Adiciona um campo ao modelo de uma tabela existente no desenho ativo
        /// </summary>
        /// <param name="doc">documento ativo no AutoCAD</param>
        /// <param name="tableName">Nome da tabela</param>
        /// <param name="fieldName">Nome do campo a ser adicionado ao </param>
        /// <param name="fieldType">Tipo do campo</param>
        /// <param name="defaultValue">Valor padrão para preencher novas linhas</param>
        public static bool AddFieldToTableInXRecord(this Document doc, string tableName, string fieldName, FieldDataType fieldType, string defaultValue)
        {
            Database db = doc.Database;

            using (var _ = doc.LockDocument())
            using (var t = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord ms = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                ObjectId msId = ms.ExtensionDictionary;

                if (msId.IsValid)
                {
                    DBDictionary nod = t.GetObject(ms.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

                    // A missing table returns false without throwing.
                    if (nod.Contains("CYLAVIO_Tables_" + tableName))
                    {
                        Xrecord data = (Xrecord)t.GetObject(nod.GetAt("CYLAVIO_Tables_" + tableName), OpenMode.ForRead);
                        ResultBuffer rb = data.Data;
                        byte[] rbToByteArr = (byte[])rb.AsArray()[0].Value;
                        var existedData = DrawingTableStore.TableJsonSerializer.DeserializeTable(rbToByteArr);
                        var existedFields = existedData.Fields;
                        var newField = new SP_Field();
                        newField.Name = fieldName;
                        newField.FieldType = fieldType;
                        newField.DefaultValue = defaultValue;
                        // The field is appended at the end of the list. No check is made for an
                        // existing field with the same name, so calling this twice adds a
                        // duplicate.
                        existedFields.Add(newField);
                       
                        byte[] editedTableDataToByteArr = DrawingTableStore.TableJsonSerializer.SerializeTable(existedData);
                        Xrecord tableEdited = new Xrecord();

                        tableEdited.Data = new ResultBuffer(new TypedValue(Convert.ToInt32(DxfCode.BinaryChunk), editedTableDataToByteArr));
                        // The whole table definition is written again as a new Xrecord under the
                        // same key, replacing the previous record.
                        nod.Remove("CYLAVIO_Tables_" + tableName);
                        ObjectId objId = nod.SetAt("CYLAVIO_Tables_" + tableName, tableEdited);
                        t.AddNewlyCreatedDBObject(tableEdited, true);
                        t.Commit();
                        
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Remove um campo a partir do modelo de uma tabela existente no desenho ativo
        /// </summary>
        /// <param name="doc">documento ativo no AutoCAD</param>
        /// <param name="tableName">Nome da tabela</param>
        /// <param name="fieldName">Nome do campo a ser removido</param>
        public static bool DeleteFieldFromTableInXRecord(this Document doc, string tableName, string fieldName)
        {
            Database db = doc.Database;
            using (var _ = doc.LockDocument())
            using (var t = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord ms = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                ObjectId msId = ms.ExtensionDictionary;

                if (msId.IsValid)
                {
                    DBDictionary nod = t.GetObject(ms.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

                    if (nod.Contains("CYLAVIO_Tables_" + tableName))
                    {
                        Xrecord data = (Xrecord)t.GetObject(nod.GetAt("CYLAVIO_Tables_" + tableName), OpenMode.ForRead);
                        ResultBuffer rb = data.Data;
                        byte[] rbToByteArr = (byte[])rb.AsArray()[0].Value;
                        var existedData = DrawingTableStore.TableJsonSerializer.DeserializeTable(rbToByteArr);
                        // The name match is exact and case-sensitive, and only the first field
                        // with this name is removed.
                        var field = existedData.Fields.FirstOrDefault(f => f.Name == fieldName);
                        // An unknown field name leaves the stored table unchanged and returns
                        // false.
                        if (field != null)
                        {
                            existedData.Fields.Remove(field);

                            byte[] editedTableDataToByteArr = DrawingTableStore.TableJsonSerializer.SerializeTable(existedData);
                            Xrecord tableEdited = new Xrecord();

                            tableEdited.Data = new ResultBuffer(new TypedValue(Convert.ToInt32(DxfCode.BinaryChunk), editedTableDataToByteArr));

                            nod.Remove("CYLAVIO_Tables_" + tableName);
                            ObjectId objId = nod.SetAt("CYLAVIO_Tables_" + tableName, tableEdited);
                            t.AddNewlyCreatedDBObject(tableEdited, true);
                            t.Commit();
                            // The commit has already run, so returning from inside the using
                            // blocks only disposes the transaction and the lock.
                            return true;
                        }
                    }
                }
            }
            return false;
        }


    }
}
