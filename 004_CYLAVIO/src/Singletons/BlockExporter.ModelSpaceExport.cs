/*
 * Moves all model space entities of the active drawing by the product of three matrices, then
 * stores a result buffer in an Xrecord and either writes everything to a new drawing file or
 * commits it to the open drawing. Block references, points, lightweight polylines and 3D polylines
 * get their pre-transform elevation put back afterwards. The model space ids are collected once,
 * and each entity is then opened and changed inside one transaction while a meter and the status
 * bar show progress. Both storage paths share the dictionary and Xrecord key names read at the
 * start. With saveToFile the ids are wblock-cloned into a fresh database that receives the Xrecord
 * and is saved. Otherwise the open drawing's named objects dictionary receives it and the
 * transaction is committed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class BlockExporter
    {
        /// <summary>
        /// The three matrices are multiplied in the order first, second, third, and the product is
        /// applied to each model space entity. data becomes the contents of the Xrecord. saveToFile
        /// chooses between writing a new drawing file and updating the open drawing.
        /// </summary>
        public static void ExportModelSpace(Teigha.Geometry.Matrix3d firstTransform, Teigha.Geometry.Matrix3d secondTransform, Teigha.Geometry.Matrix3d thirdTransform, Teigha.DatabaseServices.ResultBuffer data, bool saveToFile = false
        )
        {
            var document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var editor = SingletonHolder1052.GetEditor(document);
            var database = DocumentDatabaseGetter.GetDatabase(document);
            var ids = ObjectIdCollectionFactory.CreateObjectIdCollection();
            // Both names are read before the lock and act as the named-dictionary key and the
            // Xrecord key in whichever storage branch runs.
            var dictionaryName = StringTable.ReadInternedString(23940);
            var regAppName = StringTable.ReadInternedString(23959);
            // The document lock and the transaction span the whole method, so entity edits and the
            // in-drawing Xrecord update share one transaction. Leaving either using block early
            // ends tr without a commit.
            using (var locker = DocumentLocker.LockDocument(document))
            using (var tr = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
            {
                BlockTable blockTable;
                BlockTableRecord modelSpace = default(Teigha.DatabaseServices.BlockTableRecord);
                // The block table is opened only to look up the model space record id, and
                // recordId is reused as the ref argument for both opens.
                ObjectId recordId = BlockTableIdGetter.GetBlockTableId(database);
                blockTable = ObjectIdOpener.OpenObject(ref recordId, (OpenMode)ResourceConstants.ReadInt32(86204)) as BlockTable;
                recordId = SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace);
                modelSpace = ObjectIdOpener.OpenObject(ref recordId, (OpenMode)ResourceConstants.ReadInt32(86208)) as BlockTableRecord;
                // Enumerating a BlockTableRecord yields the ObjectIds of its entities. They are
                // copied into an array so the set is fixed before any entity changes, and the same
                // collection is later the source of the clone.
                var modelSpaceIds = ((IEnumerable)modelSpace).Cast<ObjectId>();
                ids = ObjectIdArrayToCollectionConverter.ToObjectIdCollection(modelSpaceIds.ToArray());
                var progressMessage = SlotHolder076.FormatValue(StringTable.ReadInternedString(133721));
                // total is the divisor of the percentage. If model space is empty the loop body
                // never runs, so no division by zero happens.
                var total = ObjectIdCollectionCounter.GetCount(ids);
                var done = ResourceConstants.ReadInt32(86212);
                var meter = ProgressMeterFactory.CreateProgressMeter();
                // The meter's limit equals the entity count, and it is stepped once per entity.
                ProgressMeterLimitSetter.SetLimit(meter, ObjectIdCollectionCounter.GetCount(ids));
                ProgressMeterStarter.Start(meter, StringTable.ReadInternedString(133721));

                // The enumerator is walked by hand so the finally block can dispose it if it
                // implements IDisposable, even when a transform throws.
                IEnumerator idEnumerator = ObjectIdEnumeratorGetter.GetEnumerator(ids);
                try
                {
                    while (EnumeratorMoveNextCaller.MoveNext2(idEnumerator))
                    {
                        ObjectId id = (ObjectId)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(idEnumerator);
                        // Each entity is opened through tr and later upgraded for writing, so its
                        // changes are tracked by the outer transaction.
                        var entity = TransactionObjectOpener.GetObject(tr, id, (OpenMode)ResourceConstants.ReadInt32(86216)) as Entity;
                        // For entity types other than the four handled below, elevation keeps this
                        // default and is never written back.
                        double elevation = ResourceConstants.ReadDouble(86220);
                        List<double> vertexElevations = DoubleValueListCreator.CreateDoubleList();
                        // Elevations are captured before the transform so they can be restored
                        // after it.
                        if ((entity is BlockReference))
                        {
                            BlockReference blockReference = (BlockReference)entity;
                            Point3d position = BlockPositionGetter.GetPosition(blockReference);
                            elevation = Point3dZReader.GetZ(ref position);

                        }
                        else if ((entity is Polyline))
                        {
                            Polyline polyline = (Polyline)entity;
                            elevation = PolylineDisplayPropertyReader.GetElevation(polyline);

                        }
                        else if ((entity is Teigha.DatabaseServices.DBPoint))
                        {
                            Teigha.DatabaseServices.DBPoint dbPoint = entity as Teigha.DatabaseServices.DBPoint;
                            Point3d position = DBPointPositionReader.GetPosition(dbPoint);
                            elevation = Point3dZReader.GetZ(ref position);

                        }
                        else if ((entity is Polyline3d))
                        {
                            Teigha.DatabaseServices.Polyline3d polyline3d = entity as Teigha.DatabaseServices.Polyline3d;
                            // 3D polylines have no single elevation, so one value per vertex is
                            // captured through tr.
                            vertexElevations = Polyline3dElevationReader.GetVertexElevations(tr, polyline3d);
                        }

                        DbObjectModificationAccess.UpgradeOpen(entity);
                        // The product is rebuilt for every entity from the same three parameters,
                        // so every entity gets the identical transform.
                        Matrix3d combinedTransform = MatrixProductCalculator.Multiply(ref firstTransform, secondTransform);
                        EntityMatrixTransformer.TransformBy(entity, MatrixProductCalculator.Multiply(ref combinedTransform, thirdTransform));
                        if (entity is Polyline)
                        {
                            Polyline polyline = (Polyline)entity;
                            // The polyline's elevation is reset to the captured value, rounded to
                            // a fixed number of decimals. Any Z shift from the matrices is undone
                            // while the planar result of the transform stays.
                            PolylineDisplayPropertySetter.SetElevation(polyline, Math.Round(elevation, ResourceConstants.ReadInt32(86228)));

                        }
                        else if (entity is BlockReference)
                        {
                            BlockReference blockReference = (BlockReference)entity;
                            BlockReference target = blockReference;
                            // X and Y come from the transformed position, while Z is replaced with
                            // the pre-transform elevation. For example, a block at (10, 5, 3)
                            // moved to (110, 205, 9) ends at (110, 205, 3).
                            Point3d position = BlockPositionGetter.GetPosition(blockReference);
                            double x = Point3dPlanarCoordinateReader.GetX(ref position);
                            position = BlockPositionGetter.GetPosition(blockReference);
                            BlockPositionSetter.SetPosition(target, new Point3d(x, Point3dYReader.GetY(ref position), elevation));

                        }
                        else if (entity is Teigha.DatabaseServices.DBPoint)
                        {
                            // Points follow the same rule as block references: planar coordinates
                            // from the transform, Z from before it.
                            Teigha.DatabaseServices.DBPoint dbPoint = entity as Teigha.DatabaseServices.DBPoint;
                            Teigha.DatabaseServices.DBPoint target = dbPoint;
                            Point3d position = DBPointPositionReader.GetPosition(dbPoint);
                            double x = Point3dPlanarCoordinateReader.GetX(ref position);
                            position = DBPointPositionReader.GetPosition(dbPoint);
                            DbPointPositionSetter.SetPosition(target, new Point3d(x, Point3dYReader.GetY(ref position), elevation));

                        }
                        else if (entity is Polyline3d)
                        {
                            Teigha.DatabaseServices.Polyline3d polyline3d = entity as Teigha.DatabaseServices.Polyline3d;
                            // The per-vertex Z values captured before the transform are written
                            // back through tr.
                            Polyline3dVertexElevationWriter.SetVertexElevations(tr, polyline3d, vertexElevations);
                        }

                        // Each entity advances both the meter and a status-bar percentage,
                        // computed as done divided by total times a scale constant. Pumping
                        // pending UI events and repainting here keeps the window responsive during
                        // long runs.
                        ProgressMeterStepper.MeterProgress(meter);
                        done += ResourceConstants.ReadInt32(86232);
                        var percent = (double)done / (double)total * ResourceConstants.ReadDouble(86236);
                        StatusBarProgressReporter.ReportProgress(progressMessage, percent);
                        PendingUiEventsProcessor.ProcessEvents();
                        WinFormsEventPump.UpdateScreen();
                    }
                }
                finally
                {
                    var disposable = idEnumerator as IDisposable;
                    if (disposable != null) ResourceDisposeInvoker.Dispose2(disposable);
                }

                // The first meter is stopped before any file dialog appears.
                ProgressMeterStopper.Stop(meter);
                if (saveToFile)
                {
                    var exportPath = SaveFilePathPrompter.PromptSaveFileName(StringTable.ReadInternedString(133776), SlotHolder076.FormatValue(StringTable.ReadInternedString(133783)));
                    // An empty path ends the method without creating a file.
                    if (TextEqualityTester.AreEqual(exportPath, "")) return;
                    // An existing target is rejected only when it is locked; otherwise it is saved
                    // over later.
                    if (System.IO.File.Exists(exportPath))
                    {
                        if (FileLockChecker.IsFileLocked(exportPath))
                        {
                            SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(133800)));
                            return;
                        }

                    }

                    // A second meter replaces the first for the export phase. Its single step is
                    // taken before cloning starts, and the Stop at the end of the method ends this
                    // meter.
                    meter = ProgressMeterFactory.CreateProgressMeter();
                    ProgressMeterLimitSetter.SetLimit(meter, ResourceConstants.ReadInt32(86244));
                    ProgressMeterStarter.Start(meter, StringTable.ReadInternedString(133817));
                    ProgressMeterStepper.MeterProgress(meter);
                    // The using block disposes the new in-memory database after SaveAs, whether or
                    // not saving succeeds.
                    var exportDatabase = DrawingDatabaseFactory.CreateDatabase(ResourceConstants.ReadInt32(86248) != 0, ResourceConstants.ReadInt32(86252) != 0);
                    using (exportDatabase)
                    {
                        // Clones exactly the model space entities collected earlier into the new
                        // database. It uses a fresh id mapping and the duplicate-record mode taken
                        // from the constant table.
                        ModelSpaceWblockCloner.CloneObjects(database, exportDatabase, ids, OriginMappingAndClockFactory.CreateIdMapping(), (Teigha.DatabaseServices.DuplicateRecordCloning)ResourceConstants.ReadInt32(86256));
                        // A separate transaction on the export database holds the dictionary and
                        // Xrecord edits. It is committed before saving so they reach the file.
                        var exportTr = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(exportDatabase));
                        using (exportTr)
                        {
                            var namedObjects = (DBDictionary)TransactionObjectOpener.GetObject(exportTr, NamedObjectsDictionaryIdGetter.GetNamedObjectsDictionaryId(exportDatabase), (OpenMode)ResourceConstants.ReadInt32(86260));
                            DBDictionary appDictionary;
                            // The application dictionary is looked up under the named objects
                            // dictionary and created if absent. A new one needs the named objects
                            // dictionary upgraded to write before SetAt, and it must be added to
                            // the transaction to be tracked.
                            if (DictionaryKeyChecker.Contains(namedObjects, dictionaryName))
                            {
                                appDictionary = (DBDictionary)TransactionObjectOpener.GetObject(exportTr, DictionaryEntryIdGetter.GetValueId(namedObjects, dictionaryName), (OpenMode)ResourceConstants.ReadInt32(86264));

                            }
                            else
                            {
                                appDictionary = DbDictionaryFactory.CreateDictionary();
                                DbObjectModificationAccess.UpgradeOpen(namedObjects);
                                var appDictionaryId = DbDictionaryEntrySetter.SetAt(namedObjects, dictionaryName, appDictionary);
                                EntityAdder.AddToTransaction(exportTr, appDictionary, ResourceConstants.ReadInt32(86268) != 0);
                            }

                            Xrecord xrecord;
                            // An Xrecord already stored under regAppName is reused, so its data is
                            // replaced rather than duplicated; otherwise a new one is created and
                            // registered.
                            if (DictionaryKeyChecker.Contains(appDictionary, regAppName))
                            {
                                xrecord = (Xrecord)TransactionObjectOpener.GetObject(tr, DictionaryEntryIdGetter.GetValueId(appDictionary, regAppName), (OpenMode)ResourceConstants.ReadInt32(86272));

                            }
                            else
                            {
                                xrecord = XrecordFactory.CreateXrecord();
                                // For a new Xrecord, the dictionary's write state is compared with
                                // a stored flag. On a match, the dictionary is opened again
                                // through the transaction before the entry is added.
                                if ((DbObjectWriteEnabledChecker.IsWriteEnabled(appDictionary) ? 1 : 0) == ResourceConstants.ReadInt32(86276))
                                {
                                    var writableDictionary = (DBObject)TransactionObjectOpener.GetObject(exportTr, DbObjectIdReader.GetObjectId(appDictionary), (OpenMode)ResourceConstants.ReadInt32(86280));
                                }

                                var xrecordId = DbDictionaryEntrySetter.SetAt(appDictionary, regAppName, xrecord);
                                EntityAdder.AddToTransaction(exportTr, xrecord, ResourceConstants.ReadInt32(86284) != 0);
                            }

                            // Whether found or new, the Xrecord's contents are overwritten with
                            // data.
                            XrecordDataSetter.SetData(xrecord, data);
                            TransactionCommitter.Commit(exportTr);
                        }

                        // The export file is written in the DWG version taken from the constant
                        // table.
                        DrawingDatabaseSaver.SaveAs(exportDatabase, exportPath, (Teigha.DatabaseServices.DwgVersion)ResourceConstants.ReadInt32(86288));
                    }
                }
                else
                {
                    // In this branch the open drawing's named objects dictionary receives the same
                    // dictionary and Xrecord structure, all inside tr.
                    DBDictionary namedObjects = (DBDictionary)TransactionObjectOpener.GetObject(tr, NamedObjectsDictionaryIdGetter.GetNamedObjectsDictionaryId(database), (OpenMode)ResourceConstants.ReadInt32(86292));
                    DBDictionary appDictionary;
                    if (DictionaryKeyChecker.Contains(namedObjects, dictionaryName))
                    {
                        appDictionary = (DBDictionary)TransactionObjectOpener.GetObject(tr, DictionaryEntryIdGetter.GetValueId(namedObjects, dictionaryName), (OpenMode)ResourceConstants.ReadInt32(86296));

                    }
                    else
                    {
                        appDictionary = DbDictionaryFactory.CreateDictionary();
                        DbObjectModificationAccess.UpgradeOpen(namedObjects);
                        DbDictionaryEntrySetter.SetAt(namedObjects, dictionaryName, appDictionary);
                        EntityAdder.AddToTransaction(tr, appDictionary, ResourceConstants.ReadInt32(86300) != 0);
                    }

                    Xrecord xrecord;
                    if (DictionaryKeyChecker.Contains(appDictionary, regAppName))
                    {
                        xrecord = (Xrecord)TransactionObjectOpener.GetObject(tr, DictionaryEntryIdGetter.GetValueId(appDictionary, regAppName), (OpenMode)ResourceConstants.ReadInt32(86304));

                    }
                    else
                    {
                        xrecord = XrecordFactory.CreateXrecord();
                        if ((DbObjectWriteEnabledChecker.IsWriteEnabled(appDictionary) ? 1 : 0) == ResourceConstants.ReadInt32(86308))
                        {
                            var writableDictionary = (DBObject)TransactionObjectOpener.GetObject(tr, DbObjectIdReader.GetObjectId(appDictionary), (OpenMode)ResourceConstants.ReadInt32(86312));
                        }

                        var xrecordId = DbDictionaryEntrySetter.SetAt(appDictionary, regAppName, xrecord);
                        EntityAdder.AddToTransaction(tr, xrecord, ResourceConstants.ReadInt32(86316) != 0);
                    }

                    XrecordDataSetter.SetData(xrecord, data);
                    // Committing tr here makes the entity transforms and the Xrecord update
                    // permanent together.
                    TransactionCommitter.Commit(tr);
                }

                // Stops whichever meter is current: the export meter after saving, or the first
                // meter again otherwise.
                ProgressMeterStopper.Stop(meter);
            }
        }
    }
}
