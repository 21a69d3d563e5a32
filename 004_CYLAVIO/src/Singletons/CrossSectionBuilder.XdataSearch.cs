/*
 * Collects the object ids of block references in the current drawing's model space whose stored
 * extended data yields a field name equal to the given value. One transaction covers the whole
 * scan, with an entity enumerator nested inside it, and both are disposed in finally blocks. Each
 * entity passes several filters in turn: its erased state, its type, its block name, and whether
 * it carries extended data under the application's registered name. Only entities that pass every
 * filter have their field name extracted and compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;

namespace Singletons
{
    partial class CrossSectionBuilder
    {
        /// <summary>
        /// Returns an empty list when no entity passes every filter; the list's order follows the
        /// model-space enumeration order.
        /// </summary>
        static public List<ObjectId> FindReferencesByXdataValue(string value)
        {
            List<ObjectId> result = ObjectIdListFactory.CreateList();
            LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database thisDrawing = DocumentDatabaseGetter.GetDatabase(document);
            LanlaZa.EditorInput.Editor acDocEd = SingletonHolder1052.GetEditor(document);
            // This transaction is disposed in the outer finally whether or not the scan completes.
            Teigha.DatabaseServices.Transaction acTrans = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(thisDrawing));
            try
            {
                // The open modes for the block table, the model-space record and each entity are
                // read from the resource constants rather than written inline.
                Teigha.DatabaseServices.BlockTable acBlkTbl = TransactionObjectOpener.GetObject(acTrans, BlockTableIdGetter.GetBlockTableId(thisDrawing), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(148824)) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord acBlkTblRec = TransactionObjectOpener.GetObject(acTrans, SymbolTableRecordIdGetter.GetBlockRecordId(acBlkTbl, Teigha.DatabaseServices.BlockTableRecord.ModelSpace), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(148828)) as Teigha.DatabaseServices.BlockTableRecord;

                // The inner finally disposes this enumerator even if opening or reading an entity
                // throws partway through the loop.
                var enumerator = BlockRecordEntityEnumeratorGetter.GetEnumerator(acBlkTblRec);
                try
                {
                    while (BlockRecordEnumeratorMover.MoveNext(enumerator))
                    {
                        Teigha.DatabaseServices.ObjectId objId = ObjectIdEnumeratorCurrentReader.GetCurrent(enumerator);
                        Teigha.DatabaseServices.Entity ent = (Teigha.DatabaseServices.Entity)TransactionObjectOpener.GetObject(acTrans, objId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(148832));
                        // The erased flag is turned into 1 or 0 and compared with a stored
                        // integer, so only entities in that one state go on.
                        if ((ErasedObjectChecker.IsErased(ent) ? 1 : 0) == ResourceConstants.ReadInt32(148836))
                        {
                            if (ent is Teigha.DatabaseServices.BlockReference)
                            {
                                var br = ent as Teigha.DatabaseServices.BlockReference;
                                // Only block references whose name equals this interned string are
                                // examined further.
                                if (string.Equals(BlockReferenceNameReader.GetName(br), StringTable.ReadInternedString(162246)))
                                {
                                    var rb = ApplicationXDataReader.ReadXData(br, CYLAVIO.Settings.XdataApps.xdataXLSECapp);
                                    // An entity with no extended data under this application name
                                    // gives a null buffer and is skipped.
                                    if (ResultBufferInequalityChecker.AreDifferent(rb, null))
                                    {
                                        var data = ResultBufferArrayConverter.GetTypedValues(rb);
                                        string fieldname = "";
                                        // When one entry of the extended data contains a marker
                                        // string, the field name comes from splitting a different
                                        // entry. Otherwise it is that third entry as it stands.
                                        if (TextContainmentChecker.Contains(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(148840)])), StringTable.ReadInternedString(29128)))
                                        {
                                            string toSplit = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(148844)]));
                                            string n = toSplit;
                                            // The separator array's length, the slot it fills and
                                            // the character itself all come from the resource
                                            // constants.
                                            char[] ed = new char[ResourceConstants.ReadInt32(148848)];
                                            ed[ResourceConstants.ReadInt32(148852)] = (char)ResourceConstants.ReadInt32(148856);
                                            string[] pointSurveyDetails = StringSplitter.Split(n, ed);
                                            fieldname = SingletonHolder06815.FormatMessage(pointSurveyDetails[ResourceConstants.ReadInt32(148860)]);
                                        }
                                        else
                                        {
                                            fieldname = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref data[ResourceConstants.ReadInt32(148864)]));
                                        }

                                        // Each matching reference is added once, as soon as its
                                        // field name is found equal to the requested value.
                                        if (TextEqualityTester.AreEqual(value, fieldname))
                                        {
                                            BlockIdListAppender.Add(result, DbObjectIdReader.GetObjectId(br));
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (enumerator != null) ResourceDisposeInvoker.Dispose2(enumerator);
                }
                // The commit is reached only after the loop ends normally. If anything throws
                // earlier, the transaction is disposed without being committed.
                TransactionCommitter.Commit(acTrans);
            }
            finally
            {
                if (acTrans != null) ResourceDisposeInvoker.Dispose2(acTrans);
            }

            return result;
        }
    }
}
