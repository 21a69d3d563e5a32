using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Settings;

namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>
        /// Makes sure the block is available in the current drawing, then lets the user place
        /// scaled and rotated references of it repeatedly, tagging each with symbol xdata.
        /// </summary>
        /// <param name="sDWGFilePath">Drawing file that holds the block</param>
        /// <param name="sBlockName">Name of the block to place</param>
        /// <param name="mResScale">Scale factor of the placed references</param>
        /// <param name="rotation">Rotation of the placed references</param>
        /// <param name="bOverwriteExisting">Selects the placement mode</param>
        public static void InsertScaledBlock(string sDWGFilePath, string sBlockName, double mResScale, double rotation, bool bOverwriteExisting)
        {
            // The placement loop below works on this database and model space; the editor is only
            // used to redraw after each pass.
            Database database = WorkingDatabaseGetter.GetDatabase();
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Editor editor = SingletonHolder1052.GetEditor(document);

            string sMessage;
            // The returned id and message are not read below; the loop looks the block up again by
            // name, so an import failure shows up there as a missing record.
            ObjectId blockId = GetOrImportBlock(database, sDWGFilePath, sBlockName, out sMessage);
            // Loop control, read from a stored value. A declined placement or a missing block clears
            // it below, which ends the repeated placing.
            bool flag = ResourceConstants.ReadInt32(75428) != 0;
            do
            {
                // Each placed copy gets its own transaction, so copies already placed stay
                // committed even when a later pass is declined.
                Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
                try
                {
                    BlockTable bt = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(75432)) as BlockTable;

                    // When the block is still missing after the import attempt, this is null and
                    // the pass commits nothing new.
                    BlockTableRecord btr = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(bt, sBlockName), (OpenMode)ResourceConstants.ReadInt32(75436)) as BlockTableRecord;
                    if (NullChecker.AreNotEqual(btr, null))
                    {
                        // The reference starts at a stored base point; the placement call below
                        // decides where it ends up.
                        BlockReference br = BlockReferenceCreator.Create(new Point3d(ResourceConstants.ReadDouble(75440), ResourceConstants.ReadDouble(75448), ResourceConstants.ReadDouble(75456)), DbObjectIdReader.GetObjectId(btr));
                        BlockScaleFactorsSetter.SetScaleFactors(br, new Scale3d(mResScale));

                        // The stored factor and divisor turn the given rotation into the unit the
                        // reference expects. The tag written later reads the rotation back from
                        // the reference, not from this input.
                        BlockRotationSetter.SetRotation(br, rotation * ResourceConstants.ReadDouble(75464) / ResourceConstants.ReadDouble(75472));

                        // The overwrite flag only picks which of two stored placement modes is
                        // passed to the placement call.
                        int iPlacementMode = bOverwriteExisting ? ResourceConstants.ReadInt32(75484) : ResourceConstants.ReadInt32(75480);

                        // A false result here means the user stopped placing. The else branch then
                        // clears the loop flag and leaves the loop.
                        if (BlockReferenceDragPlacer.Place(br, iPlacementMode))
                        {
                            BlockTableRecord oSpace = TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(75488)) as BlockTableRecord;
                            // The reference has to be in model space and in the transaction before
                            // xdata goes on it, because xdata on a reference is written against
                            // its registered application in the database.
                            ObjectId id = BlockRecordEntityAppender.AppendEntity(oSpace, br);
                            ResultBuffer Data = ResultBufferFactory.CreateResultBuffer();
                            // The first xdata entry names the symbol application; the values below
                            // are joined into a single string entry that follows it.
                            ResultBufferValueAdder.Add(Data, new TypedValue(ResourceConstants.ReadInt32(75492), XdataApps.carto_SYM_XDataAppName));
                            int stringCode = ResourceConstants.ReadInt32(75496);
                            // The tag string is built from block name, scale and final rotation,
                            // each followed by the same interned separator; the slot indexes come
                            // from stored values.
                            string[] values = new string[ResourceConstants.ReadInt32(75500)];
                            values[ResourceConstants.ReadInt32(75504)] = sBlockName;
                            values[ResourceConstants.ReadInt32(75508)] = StringTable.ReadInternedString(29128);
                            values[ResourceConstants.ReadInt32(75512)] = DoubleBoxer.Format(ref mResScale);
                            values[ResourceConstants.ReadInt32(75516)] = StringTable.ReadInternedString(29128);
                            int index = ResourceConstants.ReadInt32(75520);
                            // The rotation is read back after placement, so the tag holds the
                            // rotation the user ended up with.
                            double val = BlockRotationGetter.GetRotation(br);
                            values[index] = DoubleBoxer.Format(ref val);
                            values[ResourceConstants.ReadInt32(75524)] = StringTable.ReadInternedString(29128);
                            ResultBufferValueAdder.Add(Data, new TypedValue(stringCode, string.Concat(values)));
                            EntityAdder.AddToTransaction(transaction, br, ResourceConstants.ReadInt32(75528) != 0);
                            DbObjectXDataSetter.SetXData(br, Data);
                        }
                        else
                        {
                            flag = ResourceConstants.ReadInt32(75532) != 0;
                            // Leaving the loop here skips the commit, so the transaction is only
                            // disposed and this last reference is not added.
                            break;
                        }
                    }
                    else
                    {
                        flag = ResourceConstants.ReadInt32(75532) != 0;
                    }
                    TransactionCommitter.Commit(transaction);
                }
                finally { if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction); }
                // Redraws after every pass so each committed copy shows before the next placement
                // starts.
                DrawingRegenerator.Refresh(editor);
            }
            while (flag);
        }

        /// <summary>
        /// Returns the id of the named block, importing it from the drawing file first when it is missing
        /// </summary>
        /// <param name="db">Database to operate on</param>
        /// <param name="sDWGFilePath">Drawing file that holds the block</param>
        /// <param name="sBlockName">Name of the block</param>
        /// <param name="sMessage">Message describing why the import failed</param>
        /// <returns>The ObjectId of the block, or a null id if it could not be imported</returns>
        public static ObjectId GetOrImportBlock(Database db, string sDWGFilePath, string sBlockName, out string sMessage)
        {
            sMessage = null;

            Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
            try
            {
                BlockTable bt = (BlockTable)TransactionErasedObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(db), (OpenMode)ResourceConstants.ReadInt32(75536), ResourceConstants.ReadInt32(75540) != 0);
                // The comparison value is read from storage; the import runs when the lookup
                // result matches it.
                if ((SymbolTableNameChecker.Contains(bt, sBlockName) ? 1 : 0) == ResourceConstants.ReadInt32(75544))
                {
                    // On a failed import the transaction is disposed without a commit, and a null
                    // id comes back with the reason in sMessage.
                    if ((TryImportBlock(bt, sDWGFilePath, sBlockName, out sMessage) ? 1 : 0) == ResourceConstants.ReadInt32(75548))
                        return NullObjectIdFactory.GetNull();
                }

                // After a successful import the record is read again, because the clone adds it to
                // this same block table.
                ObjectId blockId = SymbolTableRecordIdGetter.GetBlockRecordId(bt, sBlockName);

                TransactionCommitter.Commit(transaction);
                return blockId;
            }
            finally { if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction); }
        }

        /// <summary>
        /// Copies a block from a drawing file into the given block table.
        /// </summary>
        /// <param name="bt">Block table to copy the block into</param>
        /// <param name="sDWGFilePath">Drawing file to look for the block</param>
        /// <param name="sBlockName">Block name to search and copy</param>
        /// <param name="sMessage">Message describing why the copy failed</param>
        /// <returns>Whether the block was copied</returns>
        private static bool TryImportBlock(BlockTable bt, string sDWGFilePath, string sBlockName, out string sMessage)
        {
            sMessage = null;
            // A missing file is reported with the path, and no database is created.
            if ((System.IO.File.Exists(sDWGFilePath) ? 1 : 0) == ResourceConstants.ReadInt32(75552))
            {
                sMessage = string.Concat(StringTable.ReadInternedString(129557), sDWGFilePath);
                return ResourceConstants.ReadInt32(75556) != 0;
            }

            // This scratch database is used only as the clone source.
            Database dbExt = DrawingDatabaseFactory.CreateDatabase(ResourceConstants.ReadInt32(75560) != 0, ResourceConstants.ReadInt32(75564) != 0);
            try
            {
                // Read the DWG into a temporary Database.
                DwgDatabaseFileReader.ReadDwgFile(dbExt, sDWGFilePath, (System.IO.FileShare)ResourceConstants.ReadInt32(75568), ResourceConstants.ReadInt32(75572) != 0, "");
            }
            catch
            {
                // Any read failure is turned into a message that includes the path, and no
                // exception leaves this method.
                sMessage = string.Concat(StringTable.ReadInternedString(129598), sDWGFilePath);
                ResourceDisposeInvoker.Dispose2(dbExt);
                return ResourceConstants.ReadInt32(75576) != 0;
            }
            Transaction tr = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(dbExt));
            try
            {
                BlockTable SET_Database_Blocks = (BlockTable)TransactionObjectOpener.GetObject(tr, BlockTableIdGetter.GetBlockTableId(dbExt), (OpenMode)ResourceConstants.ReadInt32(75580));

                // Check whether the block exists in the file
                if ((SymbolTableNameChecker.Contains(SET_Database_Blocks, sBlockName) ? 1 : 0) == ResourceConstants.ReadInt32(75584))
                {
                    sMessage = string.Concat(StringTable.ReadInternedString(129641), sBlockName);
                    TransactionCommitter.Commit(tr);
                    return ResourceConstants.ReadInt32(75588) != 0;
                }

                // Now create a ObjectIdCollection and fill it with the id of
                // the block
                ObjectIdCollection blockIds = ObjectIdCollectionFactory.CreateIdCollection();
                ObjectIdCollectionAdder.Add(blockIds, SymbolTableRecordIdGetter.GetBlockRecordId(SET_Database_Blocks, sBlockName));

                // Copy the block
                IdMapping oMapping = IdMappingFactory.CreateIdMapping();
                // WblockCloneObjects copies the record and everything it depends on into the
                // target block table; the stored value picks what happens when a record with the
                // same name already exists.
                WblockObjectCloner.WblockCloneObjects(dbExt, blockIds, DbObjectIdReader.GetObjectId(bt), oMapping, (DuplicateRecordCloning)ResourceConstants.ReadInt32(75592), ResourceConstants.ReadInt32(75596) != 0);

                TransactionCommitter.Commit(tr);
                return ResourceConstants.ReadInt32(75600) != 0;
            }
            finally { if (tr != null) ResourceDisposeInvoker.Dispose2(tr); ResourceDisposeInvoker.Dispose2(dbExt); }
        }

        /// <summary>
        /// Add a block reference into the specified database modelspace and return its ObjectId
        /// </summary>
        public static ObjectId AppendBlockReference(Database db, BlockReference br)
        {
            // Stays the null id if an exception ends the method before the commit.
            ObjectId oid = NullObjectIdFactory.GetNull();
            Transaction trans = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
            try
            {
                BlockTable bt = (BlockTable)TransactionErasedObjectOpener.GetObject(trans, BlockTableIdGetter.GetBlockTableId(db), (OpenMode)ResourceConstants.ReadInt32(75604), ResourceConstants.ReadInt32(75608) != 0);
                BlockTableRecord btr = (BlockTableRecord)TransactionErasedObjectOpener.GetObject(trans, ModelSpaceIdGetter.GetModelSpaceId(db), (OpenMode)ResourceConstants.ReadInt32(75612), ResourceConstants.ReadInt32(75616) != 0);
                BlockRecordEntityAppender.AppendEntity(btr, br);
                // The reference must already be in model space before it is added to the
                // transaction, and its id is only valid after that append.
                EntityAdder.AddToTransaction(trans, br, ResourceConstants.ReadInt32(75620) != 0);
                oid = DbObjectIdReader.GetObjectId(br);
                TransactionCommitter.Commit(trans);
            }
            finally { if (trans != null) ResourceDisposeInvoker.Dispose2(trans); }
            return oid;
        }

        /// <summary>
        /// Copies the named block from a drawing file into the current drawing
        /// </summary>
        public static void CopyBlockFromFile(string sDWGFilePath, string sDWGBlockName)
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            // The document is locked so that cloning into the active drawing works when this is
            // called from outside a command context.
            DocumentLock docLock = DocumentLocker.LockDocument(doc);
            try
            {
                Database temp = DrawingDatabaseFactory.CreateDatabase(ResourceConstants.ReadInt32(75624) != 0, ResourceConstants.ReadInt32(75628) != 0);
                try
                {
                    try
                    {
                        // Read errors are swallowed. An unreadable file gives an empty id
                        // collection, and the method then returns before any copy.
                        DwgImporter.ReadDwgFile(temp, sDWGFilePath, (FileOpenMode)ResourceConstants.ReadInt32(75632), ResourceConstants.ReadInt32(75636) != 0, "");
                    }
                    catch (System.Exception) { }

                    ObjectIdCollection blockIds = ObjectIdCollectionFactory.CreateIdCollection();
                    Transaction tx = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(temp));
                    try
                    {
                        //obtain the object ID of the block inside the drawing if it exists
                        BlockTable bt = (BlockTable)TransactionObjectOpener.GetObject(tx, BlockTableIdGetter.GetBlockTableId(temp), (OpenMode)ResourceConstants.ReadInt32(75640));

                        if (SymbolTableNameChecker.Contains(bt, sDWGBlockName))
                        {
                            ObjectIdCollectionAdder.Add(blockIds, SymbolTableRecordIdGetter.GetBlockRecordId(bt, sDWGBlockName));
                        }
                        TransactionCommitter.Commit(tx);
                    }
                    finally
                    { if (tx != null) ResourceDisposeInvoker.Dispose2(tx); }

                    // Returns when the collection count is not above the stored threshold, meaning
                    // no block was found.
                    if (((uint)ObjectIdCollectionCounter.GetCount(blockIds) > (uint)ResourceConstants.ReadInt32(75644) ? 1 : 0) == ResourceConstants.ReadInt32(75648)) return;

                    Database db = WorkingDatabaseGetter.GetDatabase();
                    IdMapping SET_HashTableIdMapping = IdMappingFactory.CreateIdMapping();
                    ObjectId oDB_BlockModelSpaceRecordID = ModelSpaceBlockIdFinder.GetSpaceId(db);
                    // Finally, insert the block into the current drawing
                    WblockObjectCloner.WblockCloneObjects(temp, blockIds, BlockTableIdGetter.GetBlockTableId(db), SET_HashTableIdMapping, (DuplicateRecordCloning)ResourceConstants.ReadInt32(75652), ResourceConstants.ReadInt32(75656) != 0);
                }
                finally { if (temp != null) ResourceDisposeInvoker.Dispose2(temp); }
            }
            finally
            {
                if (docLock != null) ResourceDisposeInvoker.Dispose2(docLock);
            }
        }
    }
}
