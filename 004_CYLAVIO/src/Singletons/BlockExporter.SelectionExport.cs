/*
 * Applies one combined transform to drawing entities, either a given set of ids or everything in
 * model space, while keeping block references, points and polylines at the Z they had before. Both
 * methods lock the active document and open one transaction. For each entity they read its Z, make
 * it writable, transform it by the base, normal and image matrices multiplied together, and then
 * write the old Z back. Without saveCopy the transaction is committed and the open drawing
 * changes. With saveCopy the user picks a file, the ids are wblock-cloned into a new database
 * saved there, and the transaction is left uncommitted.
 */
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    partial class BlockExporter
    {
        /// <summary>
        /// Works only on the entities in ids, and the same collection is later handed to the wblock
        /// clone, so ids must belong to the active document's database. An empty collection changes
        /// nothing. Without saveCopy it still commits; with saveCopy it still prompts and saves a
        /// new drawing.
        /// </summary>
        public static void ExportSelection(Matrix3d baseMatrix,Matrix3d normalMatrix,Matrix3d imageMatrix,ObjectIdCollection ids,bool saveCopy=false)
        {
            var document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var editor= SingletonHolder1052.GetEditor(document);
            Database mainDatabase= DocumentDatabaseGetter.GetDatabase(document);
            using(LanlaZa.ApplicationServices.DocumentLock dLock= DocumentLocker.LockDocument(document)){
                using(Transaction tr= TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(mainDatabase))){/*事务*/
                    BlockTable bt;
                    BlockTableRecord btr;
                    // Looks up model space through the block table, but the loop below works from
                    // ids, not from the record's contents.
                    ObjectId tableId = BlockTableIdGetter.GetBlockTableId(mainDatabase);
                    bt = ObjectIdOpener.GetObject(ref tableId, (OpenMode)ResourceConstants.ReadInt32(86320)) as BlockTable;/*块表*/
                    tableId = SymbolTableRecordIdGetter.GetBlockRecordId(bt, BlockTableRecord.ModelSpace);
                    btr = ObjectIdOpener.GetObject(ref tableId, (OpenMode)ResourceConstants.ReadInt32(86324)) as BlockTableRecord;/*块表记录*/
                    foreach(ObjectId id in ids){
                        Entity ent= TransactionObjectOpener.GetObject(tr, id, (OpenMode)ResourceConstants.ReadInt32(86328)) as Entity;
                        // z starts from a stored default and is replaced only for block
                        // references, polylines and points, the three types whose Z is restored
                        // after the transform.
                        double z = ResourceConstants.ReadDouble(86332);
                        if (ent is BlockReference) 
                        {
                            BlockReference blkRef = (BlockReference)ent;
                            var position = BlockPositionGetter.GetPosition(blkRef);
                            z = Point3dZReader.GetZ(ref position);
                        }
                        else if (ent is Polyline)/*如果是多段线*/
                        {
                            Polyline pl = (Polyline)ent;
                            // For a polyline the saved Z is its elevation property rather than a
                            // vertex coordinate.
                            z = PolylineDisplayPropertyReader.GetElevation(pl);
                        }
                        else if (ent is DBPoint)/*如果是点对象*/
                        {
                            DBPoint dbPnt = ent as DBPoint;
                            var position = DBPointPositionReader.GetPosition(dbPnt);
                            z = Point3dZReader.GetZ(ref position);
                        }
                        //matrix计算
                        DbObjectModificationAccess.UpgradeOpen(ent);
                        // UpgradeOpen above makes the entity writable before TransformBy. base is
                        // multiplied by normal, that product by image, and the result is applied
                        // in a single TransformBy call.
                        Matrix3d matrix = MatrixProductCalculator.Multiply(ref baseMatrix, normalMatrix);
                        EntityMatrixTransformer.TransformBy(ent, MatrixProductCalculator.Multiply(ref matrix, imageMatrix));
                        if(ent is Polyline){/*如果是多段线*/
                            Polyline pl= (Polyline)ent;
                            // Writes the saved elevation back, rounded to the number of decimal
                            // places read from resource 86340, which discards any Z change the
                            // transform made.
                            PolylineDisplayPropertySetter.SetElevation(pl, System.Math.Round(z, ResourceConstants.ReadInt32(86340)));
                        }else if(ent is BlockReference){/*如果是块引用*/
                            BlockReference blkRef= (BlockReference)ent;
                            var position = BlockPositionGetter.GetPosition(blkRef);
                            // z1 holds the transformed X. X and Y come from the new position and
                            // only Z is replaced. Example: a block at (10, 5, 3) moved by the
                            // transform to (20, 8, 7) ends at (20, 8, 3). Unlike the polyline
                            // case, this Z is not rounded.
                            var z1 = Point3dPlanarCoordinateReader.GetX(ref position);
                            position = BlockPositionGetter.GetPosition(blkRef);
                            BlockPositionSetter.SetPosition(blkRef, new Point3d(z1, Point3dYReader.GetY(ref position), z));
                        }else if(ent is DBPoint){/*如果是点对象*/
                            DBPoint dbPnt= ent as DBPoint;
                            // Points get the same treatment as block references: transformed X and
                            // Y, original unrounded Z.
                            var position= DBPointPositionReader.GetPosition(dbPnt);
                            var z1 = Point3dPlanarCoordinateReader.GetX(ref position);
                            position = DBPointPositionReader.GetPosition(dbPnt);
                            DbPointPositionSetter.SetPosition(dbPnt, new Point3d(z1, Point3dYReader.GetY(ref position), z));
                        }
                    }
                    if(saveCopy){/*如果开启对象拷贝并另存*/
                        string path = SaveFilePathPrompter.GetSavePath(StringTable.ReadInternedString(133776), StringTable.ReadInternedString(133864));
                        try{
                            // An empty path is treated as a cancelled prompt. The method returns
                            // with tr uncommitted, so disposing it discards the transforms and the
                            // drawing stays as it was.
                            if (TextEqualityTester.AreEqual(path, "")) return;
                            // The new database's two flags come from nonzero checks on resource
                            // integers. The using block disposes it after saving, and also when an
                            // exception is thrown.
                            using (Database destDb = DrawingDatabaseFactory.CreateDatabase(ResourceConstants.ReadInt32(86344)!=0, ResourceConstants.ReadInt32(86348)!=0)){/*新建数据库*/
                                // The ids are cloned while the transaction still holds their
                                // transformed state. The duplicate-record mode here and the DWG
                                // version below are also read from the resource table.
                                ModelSpaceWblockCloner.WblockCloneObjects(mainDatabase, destDb, ids, OriginMappingAndClockFactory.CreateIdMapping(), (DuplicateRecordCloning)ResourceConstants.ReadInt32(86352));
                                DrawingDatabaseSaver.SaveAs(destDb, path, (DwgVersion)ResourceConstants.ReadInt32(86356));
                            }
                        }
                        catch (Teigha.Runtime.Exception ex){
                            // One known exception message gets its own report. Every other
                            // Teigha exception reports its own message, and in both cases the
                            // transaction rolls back.
                            if(TextEqualityTester.AreEqual(ExceptionMessageReader.GetExceptionMessage(ex),StringTable.ReadInternedString(133931))){
                                SlotHolder046.ReportError(StringTable.ReadInternedString(133954));
                            }else{
                                SlotHolder046.ReportError(ExceptionMessageReader.GetExceptionMessage(ex));
                            }
                            // Returning here leaves tr uncommitted, as on the empty-path branch.
                            // Exceptions other than Teigha.Runtime.Exception are not caught and
                            // leave through the same using blocks.
                            return;
                        }
                    }else{/*否则,不拷贝直接更改数据库的对象*/
                        // Only this branch commits, so the transforms stay in the open drawing
                        // only when saveCopy is false.
                        TransactionCommitter.Commit(tr);
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same sequence as ExportSelection, but the ids are every object id in model
        /// space, gathered inside the transaction. That list is both transformed and cloned.
        /// </summary>
        public static void ExportModelSpace(Matrix3d baseMatrix,Matrix3d normalMatrix,Matrix3d imageMatrix,bool saveCopy=false)
        {
            var document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var editor= SingletonHolder1052.GetEditor(document);
            Database mainDatabase= DocumentDatabaseGetter.GetDatabase(document);
            // This empty collection is replaced inside the transaction once model space has been
            // read.
            ObjectIdCollection objsToCloneIds= ObjectIdCollectionFactory.CreateObjectIdCollection();/*用于存储要另存的对象*/
            using(LanlaZa.ApplicationServices.DocumentLock dLock= DocumentLocker.LockDocument(document)){
                using(Transaction tr= TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(mainDatabase))){/*事务*/
                    BlockTable bt;
                    BlockTableRecord btr;
                    ObjectId tableId = BlockTableIdGetter.GetBlockTableId(mainDatabase);
                    bt = ObjectIdOpener.GetObject(ref tableId, (OpenMode)ResourceConstants.ReadInt32(86360)) as BlockTable;/*块表*/
                    tableId = SymbolTableRecordIdGetter.GetBlockRecordId(bt, BlockTableRecord.ModelSpace);
                    btr = ObjectIdOpener.GetObject(ref tableId, (OpenMode)ResourceConstants.ReadInt32(86364)) as BlockTableRecord;/*块表记录*/
                    // btr enumerates ObjectIds. ToArray takes a snapshot before any entity is
                    // modified, so the loop iterates a fixed collection rather than the record
                    // itself.
                    System.Collections.Generic.IEnumerable<Teigha.DatabaseServices.ObjectId> result = btr.Cast<ObjectId>();
                    objsToCloneIds= ObjectIdArrayToCollectionConverter.CreateObjectIdCollection(result.ToArray());
                    foreach(ObjectId id in objsToCloneIds){
                        Entity ent= TransactionObjectOpener.GetObject(tr, id, (OpenMode)ResourceConstants.ReadInt32(86368)) as Entity;
                        // Same default Z and per-type capture as in ExportSelection, read from
                        // resource keys of its own.
                        double z = ResourceConstants.ReadDouble(86372);
                        if (ent is BlockReference) 
                        {
                            BlockReference blkRef = (BlockReference)ent;
                            var position = BlockPositionGetter.GetPosition(blkRef);
                            z = Point3dZReader.GetZ(ref position);
                        }
                        else if (ent is Polyline)/*如果是多段线*/
                        {
                            Polyline pl = (Polyline)ent;
                            z = PolylineDisplayPropertyReader.GetElevation(pl);
                        }
                        else if (ent is DBPoint)/*如果是点对象*/
                        {
                            DBPoint dbPnt = ent as DBPoint;
                            var position = DBPointPositionReader.GetPosition(dbPnt);
                            z = Point3dZReader.GetZ(ref position);
                        }
                        //matrix计算
                        DbObjectModificationAccess.UpgradeOpen(ent);
                        // Same product order as in ExportSelection: base times normal, then times
                        // image.
                        Matrix3d matrix = MatrixProductCalculator.Multiply(ref baseMatrix, normalMatrix);
                        EntityMatrixTransformer.TransformBy(ent, MatrixProductCalculator.Multiply(ref matrix, imageMatrix));
                        if(ent is Polyline){/*如果是多段线*/
                            Polyline pl= (Polyline)ent;
                            // Elevation rounding here uses resource 86380, a separate key from the
                            // one ExportSelection reads.
                            PolylineDisplayPropertySetter.SetElevation(pl, System.Math.Round(z, ResourceConstants.ReadInt32(86380)));
                        }else if(ent is BlockReference){/*如果是块引用*/
                            BlockReference blkRef= (BlockReference)ent;
                            var position = BlockPositionGetter.GetPosition(blkRef);
                            var z1 = Point3dPlanarCoordinateReader.GetX(ref position);
                            position = BlockPositionGetter.GetPosition(blkRef);
                            // As in ExportSelection, a block at (10, 5, 3) transformed to (20, 8,
                            // 7) is set to (20, 8, 3).
                            BlockPositionSetter.SetPosition(blkRef, new Point3d(z1, Point3dYReader.GetY(ref position), z));
                        }else if(ent is DBPoint){/*如果是点对象*/
                            DBPoint dbPnt= ent as DBPoint;
                            var position = DBPointPositionReader.GetPosition(dbPnt);
                            var z1 = Point3dPlanarCoordinateReader.GetX(ref position);
                            position = DBPointPositionReader.GetPosition(dbPnt);
                            DbPointPositionSetter.SetPosition(dbPnt, new Point3d(z1, Point3dYReader.GetY(ref position), z));
                        }
                    }
                    if(saveCopy){/*如果开启对象拷贝并另存*/
                        string path = SaveFilePathPrompter.GetSavePath(StringTable.ReadInternedString(133776), StringTable.ReadInternedString(133864));
                        try{
                            // Cancelling the prompt returns with nothing committed, so the
                            // transforms on all model-space entities are discarded.
                            if (TextEqualityTester.AreEqual(path, "")) return;
                            using (Database destDb = DrawingDatabaseFactory.CreateDatabase(ResourceConstants.ReadInt32(86384)!=0, ResourceConstants.ReadInt32(86388)!=0)){/*新建数据库*/
                                // Clones the whole model-space snapshot, that is, every entity the
                                // loop just transformed.
                                ModelSpaceWblockCloner.WblockCloneObjects(mainDatabase, destDb, objsToCloneIds, OriginMappingAndClockFactory.CreateIdMapping(), (DuplicateRecordCloning)ResourceConstants.ReadInt32(86392));
                                DrawingDatabaseSaver.SaveAs(destDb, path, (DwgVersion)ResourceConstants.ReadInt32(86396));
                            }
                        }
                        catch (Teigha.Runtime.Exception ex){
                            // Other exception messages are reported to the user as they are.
                            if(TextEqualityTester.AreEqual(ExceptionMessageReader.GetExceptionMessage(ex),StringTable.ReadInternedString(133931))){
                                SlotHolder046.ReportError(StringTable.ReadInternedString(133954));
                            }else{
                                SlotHolder046.ReportError(ExceptionMessageReader.GetExceptionMessage(ex));
                            }
                            // Leaves tr uncommitted, so the open drawing keeps none of the
                            // transforms.
                            return;
                        }
                    }else{/*否则,不拷贝直接更改数据库的对象*/
                        // Only this branch commits, so the transforms persist in model space only
                        // when saveCopy is false.
                        TransactionCommitter.Commit(tr);
                    }
                }
            }
        }
    }
}
