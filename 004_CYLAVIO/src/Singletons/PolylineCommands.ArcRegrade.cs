/*
 * Defines two drawing commands and one helper for a partial class. ImportArc keeps a number the
 * user enters in the shared static DefaultRotation, takes two points and builds a temporary arc
 * from them, and lets the user reshape that arc by dragging it with ArcPointJig. It then asks for
 * a keyword and hands the arc, the keyword and DefaultRotation to
 * PolylineBuilder.CreateArcPolylines, appending the returned arc and polylines to model space in
 * one transaction. ReplaceSelectedPolyline3ds works on each selected 3D polyline. It measures the
 * polyline with PolylineLength and ComputeVertexSpan and samples points with SampleAlongPolyline,
 * then erases the original and appends a rebuilt Polyline3d on the same layer.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using Document = LanlaZa.ApplicationServices.Document;
using Database = Teigha.DatabaseServices.Database;
using PromptResult = LanlaZa.EditorInput.PromptResult;

namespace Singletons {
  internal partial class PolylineCommands {
    /// <summary>
    /// Command flow: a license check result that matches a stored constant ends the command with a
    /// message. Otherwise it runs the number prompt, the two point prompts, the drag, the keyword
    /// prompt and finally the database write. Each prompt result is compared against stored
    /// constants, and on a match the command returns without writing anything.
    /// </summary>
    [CommandMethod("CYLAVIO", "CARC_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/geometry/carc/", "Import Raster Image")]
    public static void ImportArc() {
      Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
      Database database = DocumentDatabaseGetter.GetDatabase(document);
      Editor editor = SingletonHolder1052.GetEditor(document);
      if ((SingletonHolder07814.IsLicenseValid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(218404)) {
        Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(23907))));
      } else {
        PromptDoubleOptions doubleOptions = PromptDoubleOptionsFactory.CreateDoubleOptions(SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(186300))));
        // The negative and zero allowances come from stored flags, so the range of accepted
        // numbers is set there rather than here.
        NegativeInputAllowanceSetter.SetAllowNegative(doubleOptions, ResourceConstants.ReadInt32(218408) != 0);
        ZeroInputAllowanceSetter.SetAllowZero(doubleOptions, ResourceConstants.ReadInt32(218412) != 0);
        // DefaultRotation is static, so the value accepted in one run becomes the offered default
        // in the next. It is also read later by CreateArcPolylines.
        PromptDoubleDefaultSetter.SetDefaultValue(doubleOptions, DefaultRotation);
        PromptDoubleResult doubleResult = EditorDoublePrompter.GetDouble(editor, doubleOptions);
        if (((int)PromptResultStatusReader.GetDoubleStatus(doubleResult) == ResourceConstants.ReadInt32(218416) ? 1 : 0) == ResourceConstants.ReadInt32(218420)) {
          return;
        }
        // DefaultRotation is only updated after the prompt status check passes, so a rejected
        // prompt leaves the previous value in place.
        DefaultRotation = PromptDoubleValueGetter.GetDoubleValue(doubleResult);
        PromptPointOptions pointOptions = PromptPointOptionsFactory.CreatePointOptions(SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(186321))));
        PointInputNoneAllowanceSetter.SetAllowNone(pointOptions, ResourceConstants.ReadInt32(218424) != 0);
        PromptPointResult pointResult = EditorPointPrompter.GetPoint(editor, pointOptions);
        // Only when the first point prompt's status equals the stored constant does the command go
        // on; any other status ends it silently with nothing created.
        if ((int)PromptResultStatusReader.GetDoubleStatus(pointResult) == ResourceConstants.ReadInt32(218428)) {
          Point3d firstPoint = PromptPointValueGetter.GetPointValue(pointResult);
          // The same options object is reused for the second point, with a new message, a new
          // allow-none flag and firstPoint as its base point.
          PromptOptionsMessageSetter.SetMessage(pointOptions, SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(186342))));
          PointInputNoneAllowanceSetter.SetAllowNone(pointOptions, ResourceConstants.ReadInt32(218432) != 0);
          PromptUseDefaultSetter.SetBasePoint(pointOptions, firstPoint);
          PointPromptBasePointSetter.SetUseBasePoint(pointOptions, ResourceConstants.ReadInt32(218436) != 0);
          pointResult = EditorPointPrompter.GetPoint(editor, pointOptions);
          if (((int)PromptResultStatusReader.GetDoubleStatus(pointResult) == ResourceConstants.ReadInt32(218440) ? 1 : 0) == ResourceConstants.ReadInt32(218444)) {
            return;
          }
          try {
            // Both picked points are transformed by the current UCS matrix so that the arc
            // geometry and the jig work in world coordinates.
            Matrix3d ucs = CurrentUcsMatrixGetter.GetCurrentUcs(editor);
            Point3d secondPoint = PromptPointValueGetter.GetPointValue(pointResult);
            firstPoint = Point3dMatrixTransformer.TransformBy(ref firstPoint, ucs);
            secondPoint = Point3dMatrixTransformer.TransformBy(ref secondPoint, ucs);
            // The chord vector from firstPoint to secondPoint is scaled by a stored factor. The
            // arc's center is firstPoint moved by that scaled vector, and its radius is the scaled
            // vector's length. For example, a chord of (10,0,0) scaled to (4,0,0) gives a center 4
            // units along the chord and a radius of 4.
            Vector3d vector3d = Vector3dScaler.Scale(PointToPointVectorGetter.GetVectorTo(ref firstPoint, secondPoint), ResourceConstants.ReadDouble(218448));
            Arc arc = CenterRadiusArcFactory.CreateArc(Point3dVectorAdder.AddVector(firstPoint, vector3d), Vector3dLengthReader.GetLength(ref vector3d), ResourceConstants.ReadDouble(218456), ResourceConstants.ReadDouble(218464));
            // The arc above is the jig's entity, which the drag reshapes; it is never appended to
            // the database. The finally block below disposes it however the command exits.
            try {
              ArcPointJig jig = new ArcPointJig(arc, firstPoint, secondPoint);
              PromptResult dragResult = EditorJigDragger.Drag(editor, jig);
              // The jig's own result is checked the same way, so a rejected drag returns here; the
              // finally below still disposes the arc.
              if (((int)PromptResultStatusReader.GetDoubleStatus(dragResult) == ResourceConstants.ReadInt32(218472) ? 1 : 0) == ResourceConstants.ReadInt32(218476)) {
                return;
              }
              // The transaction covers the length check, the keyword prompt and all appends. A
              // return before the commit leaves it uncommitted when it is disposed, so nothing
              // reaches the drawing.
              Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
              try {
                BlockTable blockTable = (BlockTable)TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(218480));
                BlockTableRecord blockTableRecord = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(218484));
                // The arc read back from the jig is the one measured and handed to the builder,
                // not the arc built above.
                Arc arc2 = (Arc)jig.GetEntity();
                // An arc whose length fails the comparison against the stored threshold stops the
                // command with a message before any keyword is asked or any entity is added.
                if ((!(ArcMeasureReader.GetLength(arc2) >= ResourceConstants.ReadDouble(218488)) ? 1 : 0) == ResourceConstants.ReadInt32(218496)) {
                  Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(186363))));
                  return;
                }
                PromptKeywordOptions keywordOptions = KeywordPromptOptionsFactory.CreateKeywordOptions(SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(186384))));
                // Three keywords are registered, and the last one is also set as the default
                // choice.
                PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(keywordOptions), StringTable.Lookup(141965));
                PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(keywordOptions), StringTable.Lookup(125307));
                PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(keywordOptions), StringTable.Lookup(71086));
                DefaultKeywordSetter.SetDefault(PromptKeywordsGetter.GetKeywords(keywordOptions), StringTable.Lookup(71086));
                KeywordPromptAllowNoneSetter.SetAllowNone(keywordOptions, ResourceConstants.ReadInt32(218500) != 0);
                KeywordArbitraryInputSetter.SetAllowArbitraryInput(keywordOptions, ResourceConstants.ReadInt32(218504) != 0);
                PromptResult keywordResult = EditorKeywordPrompter.GetKeyword(editor, keywordOptions);
                if (((int)PromptResultStatusReader.GetDoubleStatus(keywordResult) == ResourceConstants.ReadInt32(218508) ? 1 : 0) == ResourceConstants.ReadInt32(218512)) {
                  return;
                }
                string s = PromptStringResultGetter.GetStringResult(keywordResult);
                (List<Polyline>, Arc) valueTuple = PolylineBuilder.CreateArcPolylines(arc2, s, DefaultRotation);
                List<Polyline> item = valueTuple.Item1;
                Arc item2 = valueTuple.Item2;
                // Each entity is appended to model space first and then registered with the
                // transaction, and this order is repeated for every polyline.
                ObjectId arcId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, item2);
                EntityAdder.AddToTransaction(transaction, item2, ResourceConstants.ReadInt32(218516) != 0);
                List<Polyline>.Enumerator enumerator = PolylineListEnumeratorFactory.GetEnumerator(item);
                try {
                  while (PolylineEnumeratorMover.MoveNext(ref enumerator)) {
                    Polyline current = PolylineEnumeratorCurrentGetter.GetCurrent(ref enumerator);
                    ObjectId lwPolylineId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, current);
                    EntityAdder.AddToTransaction(transaction, current, ResourceConstants.ReadInt32(218520) != 0);
                  }
                } finally {
                  enumerator.Dispose();
                }
                // The commit happens only after the arc and every polyline have been added, so all
                // of them are written together.
                TransactionCommitter.Commit(transaction);
              } finally {
                if (transaction != null) {
                  ResourceDisposeInvoker.Dispose2(transaction);
                }
              }
            } finally {
              if (arc != null) {
                ResourceDisposeInvoker.Dispose2(arc);
              }
            }
          } catch (System.Exception ex) {
            // Any exception raised from the UCS transform through the commit is reported as a
            // message built from its text. The finally blocks have already disposed the
            // transaction and the arc by then.
            Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.Lookup(177056), ExceptionMessageReader.GetExceptionMessage(ex)));
          }
        }
      }
    }
    /// <summary>
    /// Replaces each selected 3D polyline with a new Polyline3d built from SampleAlongPolyline's
    /// points. The erase of every original and the append of every replacement share one
    /// transaction, which is committed once after the whole selection is processed.
    /// </summary>
    [CommandMethod("CYLAVIO", "IPL3_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/geometry/ipl3/", "Import Raster Image")]
    public static void ReplaceSelectedPolyline3ds() {
      Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
      Database database = DocumentDatabaseGetter.GetDatabase(document);
      Editor editor = SingletonHolder1052.GetEditor(document);
      if ((SingletonHolder07814.IsLicenseValid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(218524)) {
        Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(23907))));
      } else {
        // The typed values form a selection filter: two entries carry strings and one carries an
        // integer. Type codes and array positions all come from stored constants.
        TypedValue[] values = new TypedValue[ResourceConstants.ReadInt32(218528)];
        values[ResourceConstants.ReadInt32(218532)] = new TypedValue(ResourceConstants.ReadInt32(218536), StringTable.Lookup(147750));
        values[ResourceConstants.ReadInt32(218540)] = new TypedValue(ResourceConstants.ReadInt32(218544), StringTable.Lookup(147767));
        values[ResourceConstants.ReadInt32(218548)] = new TypedValue(ResourceConstants.ReadInt32(218552), ResourceConstants.ReadInt32(218556));
        PromptSelectionOptions selectionOptions = SelectionPromptOptionsFactory.CreateSelectionOptions();
        SelectionFilter selectionFilter = SelectionFilterFactory.CreateSelectionFilter(values);
        PromptSelectionResult selectionResult = SelectionWithOptionsPrompter.GetSelection(editor, selectionOptions, selectionFilter);
        // A selection status that matches the stored constants ends the command before any
        // transaction starts.
        if (((int)SelectionStatusReader.GetSelectionStatus(selectionResult) == ResourceConstants.ReadInt32(218560) ? 1 : 0) == ResourceConstants.ReadInt32(218564)) {
          return;
        }
        SelectionSet selectionSet = PromptSelectionSetGetter.GetSelectionSet(selectionResult);
        Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
        try {
          Teigha.DatabaseServices.BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(218568)) as Teigha.DatabaseServices.BlockTable;
          Teigha.DatabaseServices.BlockTableRecord blockTableRecord = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(218572)) as Teigha.DatabaseServices.BlockTableRecord;
          System.Collections.IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(selectionSet);
          try {
            while (EnumeratorMoveNextCaller.MoveNext2(enumerator)) {
              SelectedObject selectedObject = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
              double num = ResourceConstants.ReadDouble(218576);
              double num2 = ResourceConstants.ReadDouble(218584);
              // Each selected object is opened through its ObjectId in the stored open mode, and
              // the result is cast with as.
              Teigha.DatabaseServices.Polyline3d polyline3d = TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(218592)) as Teigha.DatabaseServices.Polyline3d;
              // The measured length feeds both ComputeVertexSpan and SampleAlongPolyline, so all
              // vertex positions derive from this one measurement.
              num = PolylineLength(polyline3d);
              num2 = ComputeVertexSpan(polyline3d, num);
              Teigha.Geometry.Point3dCollection vertices = SampleAlongPolyline(polyline3d, num);
              // The layer is read before the erase, so the replacement can be put on the same
              // layer as the original.
              string handleString = EntityLayerNameGetter.GetLayer(polyline3d);
              // The polyline is upgraded to write mode here because erasing it needs write access.
              DbObjectModificationAccess.UpgradeOpen(polyline3d);
              DbObjectEraser.Erase(polyline3d);
              // The replacement's polyline type and its closed flag both come from stored
              // constants, and its vertices are the sampled points.
              Teigha.DatabaseServices.Polyline3d polyline3d2 = Polyline3dFactory.CreatePolyline3d((Teigha.DatabaseServices.Poly3dType)ResourceConstants.ReadInt32(218596), vertices, ResourceConstants.ReadInt32(218600) != 0);
              EntityLayerSetter.SetLayer(polyline3d2, handleString);
              Teigha.DatabaseServices.ObjectId objectId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline3d2);
              EntityAdder.AddToTransaction(transaction, polyline3d2, ResourceConstants.ReadInt32(218604) != 0);
            }
          } finally {
            // The selection-set enumerator is disposed only if it implements IDisposable, and it
            // is disposed even when a replacement throws.
            System.IDisposable disposable = enumerator as System.IDisposable;
            if (disposable != null) {
              ResourceDisposeInvoker.Dispose2(disposable);
            }
          }
          TransactionCommitter.Commit(transaction);
        } finally {
          if (transaction != null) {
            ResourceDisposeInvoker.Dispose2(transaction);
          }
        }
      }
    }
    /// <summary>
    /// Returns the Z difference between a vertex at a stored list index and the last vertex,
    /// divided by length. For example, Z values of 10 and 25 with a length of 50 give (25 - 10) /
    /// 50 = 0.3. It reads the vertices through a transaction on the active document's database.
    /// When called from ReplaceSelectedPolyline3ds, that transaction is nested inside the caller's
    /// open one.
    /// </summary>
    public static double ComputeVertexSpan(Teigha.DatabaseServices.Polyline3d polyline, double length) {
      Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
      Database database = DocumentDatabaseGetter.GetDatabase(document);
      Editor editor = SingletonHolder1052.GetEditor(document);
      // This starting value is returned only if the lines below never assign span; otherwise it is
      // overwritten.
      double span = ResourceConstants.ReadDouble(218608);
      List<Point3d> list = Point3dListFactory.CreatePointList();
      Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
      try {
        // The vertex enumerator yields ObjectIds. Each one is opened in the stored mode, and its
        // position is copied into the list in enumeration order.
        System.Collections.IEnumerator enumerator = Polyline3dVertexEnumeratorGetter.GetVertexEnumerator(polyline);
        try {
          while (EnumeratorMoveNextCaller.MoveNext2(enumerator)) {
            ObjectId objectId = (ObjectId)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
            Teigha.DatabaseServices.PolylineVertex3d polylineVertex3d = TransactionObjectOpener.GetObject(transaction, objectId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(218616)) as Teigha.DatabaseServices.PolylineVertex3d;
            Point3dListAdder.AddPoint(list, PolylineVertex3dPositionReader.GetPosition(polylineVertex3d));
          }
        } finally {
          System.IDisposable disposable = enumerator as System.IDisposable;
          if (disposable != null) {
            ResourceDisposeInvoker.Dispose2(disposable);
          }
        }
        // The first Z value comes from the element at a stored index, and the second from the last
        // element of the list.
        Point3d point = PointListItemGetter.GetAt(list, ResourceConstants.ReadInt32(218620));
        double num = Point3dZReader.GetZ(ref point);
        point = list.Last();
        double num2 = Point3dZReader.GetZ(ref point);
        // Because this is a double division, a length of zero gives infinity or NaN rather than
        // throwing an exception.
        span = (num2 - num) / length;
        // The commit only ends this helper's read transaction. The span is still returned after
        // the finally disposes it.
        TransactionCommitter.Commit(transaction);
      } finally {
        if (transaction != null) {
          ResourceDisposeInvoker.Dispose2(transaction);
        }
      }
      return span;
    }
  }
}
