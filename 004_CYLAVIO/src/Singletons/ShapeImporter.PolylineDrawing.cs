/*
 * Imports shapefile polylines into the current drawing's model space, and cleans names that fail
 * symbol-name validation. SanitizeInput and the layer-name block inside ImportPolyLineExtents
 * share one rule: a valid name is kept, otherwise a stored regex rewrites the formatted name, or a
 * stored fallback string is used. ImportPolyLineExtents locks the active document and opens one
 * transaction. In it, the method makes sure the polyline's layer and, when flagged, its label
 * layer exist, then adds a 2D or 3D polyline and optional text labels. It commits once at the end
 * and returns the merged extents of the geometry it added.
 */
using Singletons;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using NetTopologySuite.Geometries;
using LanlaZa.ApplicationServices;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.SHP;
using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal partial class ShapeImporter
    {
        /// <summary>
        /// Returns the input unchanged when it is a valid symbol name, and otherwise a cleaned copy
        /// or the fallback string. The validation call reports failure only by throwing a Teigha
        /// exception, which is why the choice is made in the catch block.
        /// </summary>
        public static string SanitizeInput(string input)
        {
            string result = StringTable.ReadInternedString(29131);
            try
            {
                // Throws for a name the drawing database would reject; the second argument is a
                // flag read from the constant table rather than a literal.
                SymbolNameValidator.ValidateName(input, ResourceConstants.ReadInt32(101100) != 0);
                result = input;
            }
            catch (global::Teigha.Runtime.Exception)
            {
                int hasText;
                // A non-empty name counts as usable only if it is not null; an empty name takes
                // its flag straight from a stored constant instead of being tested.
                if (StringDifferenceChecker.NotEqual(input, ""))
                {
                    hasText = ((input != null) ? 1 : 0);
                }
                else
                {
                    hasText = ResourceConstants.ReadInt32(101104);
                }
                // The flag is cast to a byte before testing, so only its low eight bits decide the
                // branch.
                if ((byte)hasText != 0)
                {
                    System.Text.RegularExpressions.Regex pattern = RegexFactory.CreateRegex(StringTable.ReadInternedString(145582));
                    // Whatever the stored pattern matches in the formatted name is replaced by the
                    // same table entry that serves as the fallback in the else branch.
                    result = RegexInstanceReplacer.Replace(pattern, SingletonHolder06815.FormatMessage(input), StringTable.ReadInternedString(29131));
                }
                else
                {
                    result = StringTable.ReadInternedString(29131);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds one shapefile polyline, its layers and its labels to model space in a single
        /// transaction, and returns the extents of the geometry added. The polyline object itself
        /// may be changed, because an invalid layer name is replaced on it before any other use.
        /// </summary>
        public static Extents3d ImportPolyLineExtents(shpPolyLine polyLine, Import_SHP_VM viewModel)
        {
            ObjectIdCollection ids = ObjectIdCollectionFactory.CreateIdCollection();
            global::LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = WorkingDatabaseGetter.GetDatabase();
            Teigha.DatabaseServices.Extents3d extents;
            // Starts as the default value and stays that way when no entity passes the point-count
            // checks below, so callers get default extents for such polylines.
            extents = default(Teigha.DatabaseServices.Extents3d);
            // The lock is held for the whole import and is released in the outer finally, after
            // the transaction has been disposed.
            DocumentLock documentLock = DocumentLocker.LockDocument(document);
            try
            {
                Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
                try
                {
                    // The block table and model space are opened with modes read from the constant
                    // table; the layer table is upgraded to write only when a record has to be
                    // added.
                    BlockTable blockTable = (BlockTable)TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(101404));
                    BlockTableRecord modelSpace = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(101408));
                    string layerName = "";
                    try
                    {
                        // Applies the same validation rule as SanitizeInput, but inline, so that
                        // the cleaned name can be written back to the polyline.
                        SymbolNameValidator.ValidateName(ShpPolylineLayerReader.GetLayer(polyLine), ResourceConstants.ReadInt32(101412) != 0);
                        layerName = ShpPolylineLayerReader.GetLayer(polyLine);
                    }
                    catch (global::Teigha.Runtime.Exception)
                    {
                        int hasLayerName;
                        if (StringDifferenceChecker.NotEqual(ShpPolylineLayerReader.GetLayer(polyLine), ""))
                        {
                            hasLayerName = ((ShpPolylineLayerReader.GetLayer(polyLine) != null) ? 1 : 0);
                        }
                        else
                        {
                            hasLayerName = ResourceConstants.ReadInt32(101416);
                        }
                        if ((byte)hasLayerName != 0)
                        {
                            System.Text.RegularExpressions.Regex pattern = RegexFactory.CreateRegex(StringTable.ReadInternedString(145582));
                            layerName = RegexInstanceReplacer.Replace(pattern, SingletonHolder06815.FormatMessage(ShpPolylineLayerReader.GetLayer(polyLine)), StringTable.ReadInternedString(29131));
                            // Writing the cleaned name back matters because every later step,
                            // including the layer-table lookup and the entity layer assignment,
                            // reads the layer from the polyline rather than from layerName.
                            ShpPolylineLayerSetter.SetLayer(polyLine, layerName);
                        }
                        else
                        {
                            layerName = StringTable.ReadInternedString(29131);
                            ShpPolylineLayerSetter.SetLayer(polyLine, layerName);
                        }
                    }
                    LayerTable layerTable = TransactionObjectOpener.GetObject(transaction, LayerTableAccess.GetLayerTableId(database), (OpenMode)ResourceConstants.ReadInt32(101420)) as LayerTable;
                    // The result of the existence check is compared with a stored constant to
                    // decide whether a new layer record is made.
                    if ((SymbolTableNameChecker.Has(layerTable, ShpPolylineLayerReader.GetLayer(polyLine)) ? 1 : 0) == ResourceConstants.ReadInt32(101424))
                    {
                        LayerTableRecord layerRecord = LayerRecordFactory.CreateLayerRecord();
                        try
                        {
                            Random random = RandomGeneratorFactory.CreateRandom();
                            // A new layer gets a colour index drawn at random between two stored
                            // bounds; a layer that already exists keeps its colour.
                            short colorIndex = (short)RandomIntegerGenerator.Next(random, ResourceConstants.ReadInt32(101428), ResourceConstants.ReadInt32(101432));
                            LayerColorSetter.SetColor(layerRecord, AciColorFactory.FromColorIndex((Teigha.Colors.ColorMethod)ResourceConstants.ReadInt32(101436), colorIndex));
                            SymbolRecordNameSetter.SetName(layerRecord, ShpPolylineLayerReader.GetLayer(polyLine));
                            // The table is opened for write only here, when a record is actually
                            // added.
                            DbObjectModificationAccess.UpgradeOpen(layerTable);
                            ObjectId layerId = BlockRecordIdGetter.Add(layerTable, layerRecord);
                            EntityAdder.AddToTransaction(transaction, layerRecord, ResourceConstants.ReadInt32(101440) != 0);
                        }
                        finally
                        {
                            // Disposes the record wrapper even if adding it to the table or to the
                            // transaction throws.
                            if (layerRecord != null)
                            {
                                ResourceDisposeInvoker.Dispose2(layerRecord);
                            }
                        }
                    }
                    // The label layer is created only for polylines flagged to place labels; the
                    // labels themselves are emitted later under the view model's show-labels
                    // setting, which is a separate condition.
                    if (ShapePolylineLabelFlagReader.ShouldPlaceLabel(polyLine))
                    {
                        if ((SymbolTableNameChecker.Has(layerTable, ShpPolylineLabelLayerGetter.GetLabelLayer(polyLine)) ? 1 : 0) == ResourceConstants.ReadInt32(101444))
                        {
                            LayerTableRecord labelLayerRecord = LayerRecordFactory.CreateLayerRecord();
                            try
                            {
                                Random labelRandom = RandomGeneratorFactory.CreateRandom();
                                short labelColorIndex = (short)RandomIntegerGenerator.Next(labelRandom, ResourceConstants.ReadInt32(101448), ResourceConstants.ReadInt32(101452));
                                LayerColorSetter.SetColor(labelLayerRecord, AciColorFactory.FromColorIndex((Teigha.Colors.ColorMethod)ResourceConstants.ReadInt32(101456), labelColorIndex));
                                SymbolRecordNameSetter.SetName(labelLayerRecord, ShpPolylineLabelLayerGetter.GetLabelLayer(polyLine));
                                DbObjectModificationAccess.UpgradeOpen(layerTable);
                                BlockRecordIdGetter.Add(layerTable, labelLayerRecord);
                                EntityAdder.AddToTransaction(transaction, labelLayerRecord, ResourceConstants.ReadInt32(101460) != 0);
                            }
                            finally
                            {
                                if (labelLayerRecord != null)
                                {
                                    ResourceDisposeInvoker.Dispose2(labelLayerRecord);
                                }
                            }
                        }
                    }
                    // The view model's polyline type selects either a 2D Polyline built from X and
                    // Y only, or a Polyline3d made from the full points.
                    if (TextEqualityTester.AreEqual(ShapeImportPolylineTypeGetter.GetPolylineType(viewModel), StringTable.ReadInternedString(106788)))
                    {
                        Polyline polyline = EmptyPolylineFactory.CreatePolyline();
                        // The start index and step come from the constant table. Each pass appends
                        // at the current vertex count, so vertices keep the source order, and the
                        // bulge and widths are stored constants as well.
                        for (int index = ResourceConstants.ReadInt32(101464); index < Point3dCollectionCounter.GetCount(ShpPolylineVertexReader.GetPoints(polyLine)); index += ResourceConstants.ReadInt32(101492))
                        {
                            Polyline target = polyline;
                            int vertexCount = PolylineVertexCounter.GetNumberOfVertices(polyline);
                            Point3d point = CollectionItemGetter.GetItem(ShpPolylineVertexReader.GetPoints(polyLine), index);
                            double pointX = Point3dPlanarCoordinateReader.GetX(ref point);
                            point = CollectionItemGetter.GetItem(ShpPolylineVertexReader.GetPoints(polyLine), index);
                            PolylineVertexAtIndexAdder.AddVertexAt(target, vertexCount, new Point2d(pointX, Point3dYReader.GetY(ref point)), ResourceConstants.ReadDouble(101468), ResourceConstants.ReadDouble(101476), ResourceConstants.ReadDouble(101484));
                        }
                        // A null layer falls back to a stored default layer name; an invalid name
                        // was already replaced above.
                        EntityLayerSetter.SetLayer(polyline, (ShpPolylineLayerReader.GetLayer(polyLine) == null) ? StringTable.ReadInternedString(24620) : ShpPolylineLayerReader.GetLayer(polyLine));
                        // Only this 2D branch copies the closed flag; the 3D branch sets no closed
                        // state.
                        PolylineDisplayPropertySetter.SetClosed(polyline, ShpPolylineClosedReader.IsClosed(polyLine));
                        ObjectId polylineId = BlockRecordEntityAppender.AppendEntity(modelSpace, polyline);
                        EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(101496) != 0);
                        // Extents are merged only when the source point count exceeds a stored
                        // threshold, so polylines with fewer points add nothing to the result.
                        if (Point3dCollectionCounter.GetCount(ShpPolylineVertexReader.GetPoints(polyLine)) > ResourceConstants.ReadInt32(101500))
                        {
                            Extents3dMerger.AddExtents(ref extents, EntityExtentsReader.GetGeometricExtents(polyline));
                        }
                    }
                    else
                    {
                        Polyline3d polyline3d = PointsToPolyline3dConverter.CreatePolyline3d(ShpPolylineVertexReader.GetPoints(polyLine));
                        // Uses the same null-layer fallback as the 2D branch.
                        EntityLayerSetter.SetLayer(polyline3d, (ShpPolylineLayerReader.GetLayer(polyLine) == null) ? StringTable.ReadInternedString(24620) : ShpPolylineLayerReader.GetLayer(polyLine));
                        BlockRecordEntityAppender.AppendEntity(modelSpace, polyline3d);
                        EntityAdder.AddToTransaction(transaction, polyline3d, ResourceConstants.ReadInt32(101504) != 0);
                        if (Point3dCollectionCounter.GetCount(ShpPolylineVertexReader.GetPoints(polyLine)) > ResourceConstants.ReadInt32(101508))
                        {
                            Extents3dMerger.AddExtents(ref extents, EntityExtentsReader.GetGeometricExtents(polyline3d));
                        }
                    }
                    // Labels depend on the view model's setting, not on the per-polyline label
                    // flag checked above.
                    if (ShpImportShowLabelsReader.GetShowLabels(viewModel))
                    {
                        // Labels are built from the polyline, its label text, and the view model's
                        // position mode, text height and offset.
                        List<DBText> labels = CreatePolylineLabels(polyLine, ShpPolylineLabelReader.GetLabelText(polyLine), ShapeImportLabelPositionGetter.GetLabelMode(viewModel), ShpImportLabelHeightReader.GetTextHeight(viewModel), ShpImportTextOffsetReader.GetTextOffset(viewModel));
                        List<DBText>.Enumerator enumerator = TextLabelEnumeratorGetter.GetEnumerator(labels);
                        try
                        {
                            while (EnumeratorMover.MoveNext(ref enumerator))
                            {
                                DBText label = DbTextEnumeratorReader.GetCurrent(ref enumerator);
                                // Every label goes on the label layer, whether or not the creation
                                // step above ran for this polyline.
                                EntityLayerSetter.SetLayer(label, ShpPolylineLabelLayerGetter.GetLabelLayer(polyLine));
                                BlockRecordEntityAppender.AppendEntity(modelSpace, label);
                                EntityAdder.AddToTransaction(transaction, label, ResourceConstants.ReadInt32(101512) != 0);
                                // Alignment is adjusted once per label, after the label has been
                                // appended and registered with the transaction.
                                DbTextAlignmentAdjuster.AdjustAlignment(label, database);
                            }
                        }
                        finally
                        {
                            // The list enumerator is disposed even if appending a label throws.
                            enumerator.Dispose();
                        }
                    }
                    // This single commit covers the layers, the geometry and the labels together;
                    // an exception before it leaves the transaction uncommitted when it is
                    // disposed.
                    TransactionCommitter.Commit(transaction);
                }
                finally
                {
                    if (transaction != null)
                    {
                        ResourceDisposeInvoker.Dispose2(transaction);
                    }
                }
            }
            finally
            {
                if (documentLock != null)
                {
                    ResourceDisposeInvoker.Dispose2(documentLock);
                }
            }
            // The extents cover only polylines that passed the point-count checks; labels are
            // never merged in.
            return extents;
        }
    }
}
