/*
 * Three editor commands follow the same pattern. Each first checks EntryPoint.LicenseKey and may
 * end with a message. It then collects picks, plus a distance for the offset. Only after that does
 * it start a transaction on the active drawing's database, open objects, commit, and dispose the
 * transaction in a finally block. OffsetPolyline3d passes a picked Polyline3d and the entered
 * distance to Polyline3dOffsetCreator.OffsetPolyline. CompleteArc builds a new arc from a picked
 * arc through ArcComplementFactory and adds it to model space. CreateCenterLine clones two picked
 * polylines and may reverse the second copy after an intersection test on lines joining their
 * vertices. It then builds a center polyline from the copies and adds it to model space.
 */
using System;
using System.Collections.Generic;

using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;

using Teigha.Runtime;
using Teigha.DatabaseServices;

using CYLAVIO.Models;
using CYLAVIO;

namespace Singletons {
    partial class PolylineCommands {
        /// <summary>
        /// All user input is gathered before the transaction starts. A rejected pick or an
        /// unaccepted distance therefore returns without opening or changing any database object.
        /// </summary>
        [CommandMethod("CYLAVIO", "OFFPL3_SP", null, CommandFlags.Modal, null, "https://help.cadtools.example/cylavio/docs/spcadhelp/analysis/offpl3/", "")]
        public static void OffsetPolyline3d() {
            Document document = (SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));

            Database database = (DocumentDatabaseGetter.GetDatabase(document));

            Editor editor = (SingletonHolder1052.GetEditor(document));

            // The IsRestricted result becomes 1 or 0 and is compared with a stored integer. When
            // they match, a message goes to the editor and the command ends before any prompt is
            // shown.
            if ((SingletonHolder07814.IsRestricted(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(221148)) {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }

            // The pick is limited to Polyline3d entities by the allowed class added below. Picking
            // another type shows the reject message. Whether locked layers are accepted comes from
            // a stored flag.
            PromptEntityOptions entityOptions = (EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(187463)))));

            PromptMessageSetter.SetRejectMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(187474))));

            AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline3d).TypeHandle), ResourceConstants.ReadInt32(221152) != 0);
            EntityPromptOptionSetter.SetAllowLockedLayer(entityOptions, ResourceConstants.ReadInt32(221156) != 0);

            PromptEntityResult entityResult = (EditorEntityPrompter.GetEntity(editor, entityOptions));

            // The command ends when the pick status equals the stored value. Otherwise the object
            // id is read from the result further down.
            if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(221160) ? 1 : 0) == ResourceConstants.ReadInt32(221164)) { return; }

            // The default distance, whether Enter accepts it, and whether negative and zero input
            // are allowed all come from stored constants. These decide which sign and range
            // offsetDistance can have.
            PromptDoubleOptions doubleOptions = (PromptDoubleOptionsFactory.CreateDoubleOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(187500)))));

            PromptDoubleDefaultSetter.SetDefaultValue(doubleOptions, ResourceConstants.ReadDouble(221168));

            PromptDefaultUsageSetter.SetUseDefaultValue(doubleOptions, ResourceConstants.ReadInt32(221176) != 0);

            NegativeInputAllowanceSetter.SetAllowNegative(doubleOptions, ResourceConstants.ReadInt32(221180) != 0);

            ZeroInputAllowanceSetter.SetAllowZero(doubleOptions, ResourceConstants.ReadInt32(221184) != 0);

            PromptDoubleResult doubleResult = (EditorDoublePrompter.GetDouble(editor, doubleOptions));

            if (((int)PromptResultStatusReader.GetDoubleStatus(doubleResult) == ResourceConstants.ReadInt32(221188) ? 1 : 0) == ResourceConstants.ReadInt32(221192)) {
                return;
            }

            // The distance is read only once the status check has passed. It reaches the offset
            // helper unchanged.
            Double offsetDistance = PromptDoubleValueGetter.GetDoubleValue(doubleResult);

            ObjectId polylineId = PickedEntityIdGetter.GetObjectId(entityResult);

            Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));

            try {
                // A direct cast is used here. The pick filter keeps the entity a Polyline3d, and
                // any other type would throw here while the finally block still disposes the
                // transaction.
                Polyline3d polyline3d = (Polyline3d)(TransactionObjectOpener.GetObject(transaction, polylineId, (OpenMode)ResourceConstants.ReadInt32(221196)));

                BlockTable blockTable = (TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(221200)) as BlockTable);

                BlockTableRecord modelSpace = (TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(221204)) as BlockTableRecord);

                // The offset work happens inside Polyline3dOffsetCreator. This method passes it
                // neither the transaction nor modelSpace, only the opened polyline and the
                // distance.
                Polyline3dOffsetCreator.OffsetPolyline(polyline3d, offsetDistance);

                TransactionCommitter.Commit(transaction);
            }
            finally {
                // This runs on every path, including when an open or cast throws before Commit.
                // Commit is reached only after every step in the try block has succeeded.
                if ((transaction != null)) {
                    ResourceDisposeInvoker.Dispose2(transaction);
                }
            }
        }

        /// <summary>
        /// Uses the same check, pick and transaction order as OffsetPolyline3d, but with a single
        /// arc pick and no distance prompt.
        /// </summary>
        [CommandMethod("CYLAVIO", "COMARC_SP", null, CommandFlags.Modal, null, "https://help.cadtools.example/cylavio/docs/spcadhelp/geometry/comarc/", "")]
        public static void CompleteArc() {
            Document document = (SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));

            Database database = (DocumentDatabaseGetter.GetDatabase(document));

            Editor editor = (SingletonHolder1052.GetEditor(document));

            if ((SingletonHolder07814.IsRestricted(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(221208)) {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }

            PromptEntityOptions entityOptions = (EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(187513)))));

            PromptMessageSetter.SetRejectMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(187524))));

            // Only Arc entities are accepted by this prompt.
            AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Arc).TypeHandle), ResourceConstants.ReadInt32(221212) != 0);
            EntityPromptOptionSetter.SetAllowLockedLayer(entityOptions, ResourceConstants.ReadInt32(221216) != 0);

            PromptEntityResult entityResult = (EditorEntityPrompter.GetEntity(editor, entityOptions));

            // The command stops here when the status matches the stored value, so no id is read
            // and no transaction is started.
            if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(221220) ? 1 : 0) == ResourceConstants.ReadInt32(221224)) { return; }

            ObjectId arcId = PickedEntityIdGetter.GetObjectId(entityResult);

            Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));

            try {
                // A direct cast, which relies on the Arc filter set on the prompt.
                Arc arc = (Arc)(TransactionObjectOpener.GetObject(transaction, arcId, (OpenMode)ResourceConstants.ReadInt32(221228)));

                BlockTable blockTable = (TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(221232)) as BlockTable);

                BlockTableRecord modelSpace = (TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(221236)) as BlockTableRecord);

                // The new arc is derived from the picked arc by the factory. This method reads
                // nothing else from the picked arc.
                Arc complementArc = (ArcComplementFactory.CreateComplement((arc)));

                // The new arc is first appended to model space and only then handed to the
                // transaction. This is the order the database API uses for a newly created entity
                // before Commit.
                ObjectId complementArcId = (BlockRecordEntityAppender.AppendEntity(modelSpace, complementArc));

                EntityAdder.AddToTransaction(transaction, complementArc, ResourceConstants.ReadInt32(221240) != 0);

                TransactionCommitter.Commit(transaction);
            }
            finally {
                if ((transaction != null)) {
                    ResourceDisposeInvoker.Dispose2(transaction);
                }
            }
        }

        /// <summary>
        /// Two separate picks are made, each limited to Polyline entities. Both must pass their
        /// status checks before the transaction starts.
        /// </summary>
        [CommandMethod("CYLAVIO", "GCL_SP", null, CommandFlags.Modal, null, "https://help.cadtools.example/cylavio/docs/spcadhelp/geometry/gcl/", "")]
        public static void CreateCenterLine()
        {
            Document document = (SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));

            Database database = (DocumentDatabaseGetter.GetDatabase(document));

            Editor editor = (SingletonHolder1052.GetEditor(document));

            if ((SingletonHolder07814.IsRestricted(EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(221244)) {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }

            PromptEntityOptions entityOptions = (EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(187537)))));

            // Unlike the other prompts, this reject message is a plain interned string that is not
            // passed through CreateString and FormatValue.
            PromptMessageSetter.SetRejectMessage(entityOptions, StringTable.ReadInternedString(126595));

            AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(221248) != 0);
            EntityPromptOptionSetter.SetAllowLockedLayer(entityOptions, ResourceConstants.ReadInt32(221252) != 0);

            PromptEntityResult entityResult = (EditorEntityPrompter.GetEntity(editor, entityOptions));

            if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(221256) ? 1 : 0) == ResourceConstants.ReadInt32(221260)) { return; }

            ObjectId firstPolylineId = PickedEntityIdGetter.GetObjectId(entityResult);

            // The options object is replaced rather than reused, so the second prompt gets its own
            // message, allowed class and locked-layer setting.
            entityOptions = (EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(187548)))));

            PromptMessageSetter.SetRejectMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(187183))));

            AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(221264) != 0);
            EntityPromptOptionSetter.SetAllowLockedLayer(entityOptions, ResourceConstants.ReadInt32(221268) != 0);
            entityResult = (EditorEntityPrompter.GetEntity(editor, entityOptions));

            if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(221272) ? 1 : 0) == ResourceConstants.ReadInt32(221276)) { return; }

            ObjectId secondPolylineId = PickedEntityIdGetter.GetObjectId(entityResult);

            Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));

            try {
                BlockTable blockTable = (TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(221280)) as BlockTable);

                BlockTableRecord modelSpace = (TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(221284)) as BlockTableRecord);

                // With as, any other type would yield null. The pick filter is what keeps both
                // results Polylines.
                Polyline firstPolyline = (TransactionObjectOpener.GetObject(transaction, firstPolylineId, (OpenMode)ResourceConstants.ReadInt32(221288)) as Polyline);

                Polyline secondPolyline = (TransactionObjectOpener.GetObject(transaction, secondPolylineId, (OpenMode)ResourceConstants.ReadInt32(221292)) as Polyline);

                // Later steps work on these clones, so the direction change at the intersection
                // test is applied to secondCopy and not to the opened secondPolyline.
                Polyline firstCopy = (DbObjectCloner.CloneEntity(firstPolyline) as Polyline);

                Polyline secondCopy = (DbObjectCloner.CloneEntity(secondPolyline) as Polyline);

                // vertexCount is the larger of the two counts; for example, copies with 5 and 8
                // vertices give 8. This value is passed to the center line builder.
                int vertexCount = IntMaximumPicker.Max(PolylineVertexCounter.GetVertexCount(firstCopy), PolylineVertexCounter.GetVertexCount(secondCopy));

                // startLine joins a vertex of the first copy to a vertex of the second, each at a
                // stored index.
                SPLine startLine = SpLineFactory.CreateLine(PolylinePoint3dAtIndexGetter.GetPointAt(firstCopy, ResourceConstants.ReadInt32(221296)), PolylinePoint3dAtIndexGetter.GetPointAt(secondCopy, ResourceConstants.ReadInt32(221300)));

                // The end indices are counted back from each vertex count by a stored amount. For
                // example, 8 vertices and an amount k give index 8 minus k.
                SPLine endLine = SpLineFactory.CreateLine(PolylinePoint3dAtIndexGetter.GetPointAt(firstCopy, PolylineVertexCounter.GetVertexCount(firstCopy) - ResourceConstants.ReadInt32(221304)), PolylinePoint3dAtIndexGetter.GetPointAt(secondPolyline, PolylineVertexCounter.GetVertexCount(secondPolyline) - ResourceConstants.ReadInt32(221308)));

                // The joining lines are intersected using a stored Intersect mode. If they meet in
                // more points than a stored threshold, the second copy's direction is reversed
                // before it is passed to the builder.
                if (Point3dCollectionCounter.GetCount(SpLineIntersector.IntersectWith(startLine, endLine, (Intersect)ResourceConstants.ReadInt32(221312))) > ResourceConstants.ReadInt32(221316)) {
                    CurveDirectionReverser.ReverseCurve(secondCopy);
                }

                // Each linetype record in the drawing is opened through the transaction, and its
                // name is added to linetypeNames.
                List<string> linetypeNames = SlotHolder074.CreateList();

                LinetypeTable linetypeTable = (LinetypeTable)(TransactionObjectOpener.GetObject(transaction, LinetypeTableIdGetter.GetLinetypeTableId(database), (OpenMode)ResourceConstants.ReadInt32(221320)));

                SymbolTableEnumerator enumerator = SymbolTableEnumeratorGetter.GetEnumerator(linetypeTable);

                // The enumerator is disposed in the finally block, so it is released even when
                // opening a record throws.
                try {
                    while (NonGenericEnumeratorAdvancer.MoveNext(enumerator)) {
                        ObjectId linetypeId = SymbolTableEnumeratorReader.GetCurrent(enumerator);

                        LinetypeTableRecord linetypeRecord = (LinetypeTableRecord)(TransactionObjectOpener.GetObject(transaction, linetypeId, (OpenMode)ResourceConstants.ReadInt32(221324)));

                        StringListAdder.AddItem(linetypeNames, SymbolRecordNameGetter.GetName(linetypeRecord));
                    }
                }
                finally {
                    if ((enumerator != null)) {
                        ResourceDisposeInvoker.Dispose2(enumerator);
                    }
                }
                // The builder receives both copies, the larger vertex count and a stored double.
                // It returns the polyline that becomes the center line.
                Polyline centerLine = CenterlineBetweenPolylinesBuilder.CreateCenterPolyline(firstCopy, secondCopy, vertexCount, ResourceConstants.ReadDouble(221328));

                // As in CompleteArc, the entity is appended to model space before it is added to
                // the transaction.
                ObjectId centerLineId = BlockRecordEntityAppender.AppendEntity(modelSpace, centerLine);

                EntityAdder.AddToTransaction(transaction, centerLine, ResourceConstants.ReadInt32(221336) != 0);

                // The line type is set after the entity has been added to the database, because a
                // named line type is looked up in the database that owns the entity. If that name
                // is not defined in this drawing, it is not set and the center line keeps its
                // default line type.
                if (SymbolTableNameChecker.Has(linetypeTable, StringTable.ReadInternedString(131566))) EntityLinetypeSetter.SetLinetype(centerLine, StringTable.ReadInternedString(131566));
                // Commit comes after the linetype step, so the linetype change is saved together
                // with the new center line.
                TransactionCommitter.Commit(transaction);
            }
            finally {
                if ((transaction != null)) {
                    ResourceDisposeInvoker.Dispose2(transaction);
                }
            }
        }
    }
}
