/*
 * Two modal editor commands each build a polyline interactively from a line and append it to model
 * space. Each first compares the result of SingletonHolder07814.CheckLicense with a constant and,
 * on a match, only writes a message. ImportRectangleRaster takes a picked line from
 * PickedLineJigger and drags an OffsetPolylineJig over it in the current UCS. ImportRotatedRaster
 * asks for a base point, jigs a line from it and then drags a LineOffsetJig. It writes the result
 * under a document lock while a host system variable is temporarily overridden and then restored.
 */
namespace Singletons
{
    using LanlaZa.EditorInput;
    using CYLAVIO.JIGS;
    using LanlaZa.ApplicationServices;
    using Teigha.Geometry;
    using Teigha.DatabaseServices;
    using Teigha.Runtime;
    using Application = LanlaZa.ApplicationServices.Application;
    using CYLAVIO;

    internal partial class PolylineCommands
    {
        public PolylineCommands()
        {
        }
        /// <summary>
        /// These four values are read from ResourceConstants once, when the class is first
        /// initialized, and are shared by every instance.
        /// </summary>
        public static double MinimumScale = ResourceConstants.ReadDouble(221340);
        public static double EndWidth = ResourceConstants.ReadDouble(221348);
        public static double DefaultRotation = ResourceConstants.ReadDouble(221356);
        public static double DefaultTolerance = ResourceConstants.ReadDouble(221364);

        /// <summary>
        /// Registers REC3_SP in the CYLAVIO command group as a modal command, so the host invokes
        /// this instance method when the command is entered.
        /// </summary>
        [CommandMethodAttribute("CYLAVIO", "REC3_SP", null, CommandFlags.Modal, null,
            "https://help.dranenia.com/cylavio/docs/spcadhelp/geometry/rec3/", "Import Raster Image")]
        public void ImportRectangleRaster()
        {
            // Document, database and editor come from the current application, and every later
            // step works on these three objects.
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            // The boolean license result is turned into 1 or 0 before the comparison. When it
            // matches the constant, the command writes the message and ends without drawing
            // anything.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(216992))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // The UCS matrix is read before the line is picked and handed to the jig, so the
                // preview follows the user's current coordinate system.
                Teigha.Geometry.Matrix3d ucs = CurrentUcsMatrixGetter.GetUcsMatrix(editor);
                // The returned line is disposed by the outermost finally whenever it is not null,
                // including on the early return below.
                Line line = PickedLineJigger.GetLine();
                try
                {
                    // With no line there is nothing to offset. Returning here still runs the
                    // finally that disposes the line.
                    if (ObjectReferenceComparer.IsEqual(line, (object)null))
                    {
                        return;
                    }

                    OffsetPolylineJig jig = new OffsetPolylineJig(line, ucs);
                    // The alias keeps the reference the finally needs, so the jig is disposed
                    // whether the drag succeeds, is cancelled or throws.
                    OffsetPolylineJig jigToDispose = jig;
                    try
                    {
                        // Drag runs the interactive preview. Only a status equal to the constant
                        // leads to anything being written to the database.
                        PromptResult result = EditorJigDragger.Drag(editor, jig);
                        if ((int)PromptResultStatusReader.GetDoubleStatus(result) == ResourceConstants.ReadInt32(216996))
                        {
                            // The jig's entity is cast to Polyline, so an entity of another type
                            // would throw InvalidCastException here.
                            Teigha.DatabaseServices.Polyline polyline = (Teigha.DatabaseServices.Polyline)(object)jig.GetEntity();
                            Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
                            Transaction transactionToDispose = transaction;
                            try
                            {
                                // The block table and the model space record are opened with modes
                                // read from constants. AppendEntity then places the polyline in
                                // model space, and AddToTransaction registers it with the
                                // transaction.
                                BlockTable blockTable = (BlockTable)(object)TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(217000));
                                BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(217004)) as BlockTableRecord;
                                ObjectId entityId = BlockRecordEntityAppender.AppendEntity(modelSpace, polyline);
                                EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(217008) != 0);
                                // The commit is what keeps the appended polyline, because the
                                // transaction is disposed immediately afterwards in the finally.
                                TransactionCommitter.Commit(transaction);
                            }
                            finally
                            {
                                if (transactionToDispose != null) ResourceDisposeInvoker.Dispose2(transactionToDispose);
                            }
                        }
                    }
                    finally
                    {
                        // Cleanup runs in reverse order of creation: transaction, then jig, then
                        // line.
                        if (jigToDispose != null) ResourceDisposeInvoker.Dispose2(jigToDispose);
                    }
                }
                finally
                {
                    if (line != null) ResourceDisposeInvoker.Dispose2(line);
                }
            }
        }

        /// <summary>
        /// Registers RAT3_SP in the same command group as another modal command.
        /// </summary>
        [CommandMethodAttribute("CYLAVIO", "RAT3_SP", null, CommandFlags.Modal, null,
            "https://help.dranenia.com/cylavio/docs/spcadhelp/geometry/rat3/", "Import Raster Image")]
        public void ImportRotatedRaster()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(217012))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // A base point is requested first. If the status comparison matches the constant,
                // the command returns before the system variable is saved or changed.
                PromptPointResult pointResult = EditorPointRequester.GetPoint(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(132070))));
                if (((int)PromptResultStatusReader.GetDoubleStatus(pointResult) == ResourceConstants.ReadInt32(217016) ? 1 : 0) == ResourceConstants.ReadInt32(217020))
                    return;
                Teigha.Geometry.Point3d basePoint;
                Teigha.Geometry.Matrix3d ucs;
                object savedValue;
                Line line;
                LineOffsetJig offsetJig;
                DocumentLock documentLock;
                Teigha.Geometry.Point3d pickedPoint = PromptPointValueGetter.GetPointValue(pointResult);
                // The picked point is transformed by the UCS matrix to give the anchor of the line
                // jig. The matrix is read again for the offset jig.
                basePoint = Point3dMatrixTransformer.TransformPoint(ref pickedPoint, CurrentUcsMatrixGetter.GetUcsMatrix(editor));
                ucs = CurrentUcsMatrixGetter.GetUcsMatrix(editor);
                // The current value is saved before the variable is overwritten. The outer finally
                // restores it, so each early return (no line, a length equal to the constant, a
                // rejected drag) and each exception still leave the variable as it was.
                savedValue =
                    HostSystemVariableReader.GetSystemVariable(StringTable.ReadInternedString(185764));
                HostSystemVariableWriter.SetSystemVariable(StringTable.ReadInternedString(185764), (object)ResourceConstants.ReadInt32(217024));
                try
                {
                    line = null;
                    // The line jig starts at the transformed base point. The line is read from it
                    // only after a drag whose status passes, and the jig is disposed in every case
                    // through its IDisposable check.
                    CYLAVIO.JIGS.LineJigger lineJig = LineJigFactory.CreateLineJig(basePoint);
                    PromptResult lineResult;
                    try
                    {
                        lineResult = EditorJigDragger.Drag(editor, lineJig);
                        if (((int)PromptResultStatusReader.GetDoubleStatus(lineResult) == ResourceConstants.ReadInt32(217028) ? 1 : 0) == ResourceConstants.ReadInt32(217032))
                            return;
                        line = JiggedLineGetter.GetJigLine(lineJig);
                    }
                    finally
                    {
                        if (lineJig is System.IDisposable disposableJig) ResourceDisposeInvoker.Dispose2(disposableJig);
                    }

                    // A null line, or one whose length equals the constant, ends the command
                    // before the offset jig is created.
                    if (ObjectReferenceComparer.IsEqual(line, (object)null))
                        return;
                    if (LineLengthReader.GetLength(line) == ResourceConstants.ReadDouble(217036))
                        return;
                    // The offset jig works on the jigged line and the UCS captured earlier.
                    offsetJig = new LineOffsetJig(line, ucs);
                    LineOffsetJig jigToDispose = offsetJig;
                    try
                    {
                        // A rejected status returns at once. The inner finally disposes the jig
                        // first, then the outer finally restores the system variable.
                        PromptResult offsetResult = EditorJigDragger.Drag(editor, offsetJig);
                        if (((int)PromptResultStatusReader.GetDoubleStatus(
                                offsetResult) == ResourceConstants.ReadInt32(217044) ? 1 : 0) == ResourceConstants.ReadInt32(217048))
                            return;
                    }
                    finally
                    {
                        if (jigToDispose != null) ResourceDisposeInvoker.Dispose2(jigToDispose);
                    }

                    // The document is locked before the database is written, and it is unlocked
                    // only after the transaction has been disposed.
                    documentLock = DocumentLocker.LockDocument(document);
                    DocumentLock lockToDispose = documentLock;
                    try
                    {
                        Teigha.DatabaseServices.Polyline polyline = (Teigha.DatabaseServices.Polyline)(object)offsetJig.GetEntity();
                        Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
                        Transaction transactionToDispose = transaction;
                        try
                        {
                            BlockTable blockTable = (BlockTable)(object)TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(217052));
                            BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(217056)) as BlockTableRecord;
                            ObjectId entityId = BlockRecordEntityAppender.AppendEntity(modelSpace, polyline);
                            EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(217060) != 0);
                            // Without this commit, disposing the transaction would leave the
                            // polyline out of model space.
                            TransactionCommitter.Commit(transaction);
                        }
                        finally
                        {
                            if (transactionToDispose != null) ResourceDisposeInvoker.Dispose2(transactionToDispose);
                        }
                    }
                    finally
                    {
                        if (lockToDispose != null) ResourceDisposeInvoker.Dispose2(lockToDispose);
                    }
                }
                finally
                {
                    // This restores whatever value was read before the override, on every exit
                    // path from the try block.
                    HostSystemVariableWriter.SetSystemVariable(StringTable.ReadInternedString(185764), savedValue);
                }
            }
        }
    }
}
