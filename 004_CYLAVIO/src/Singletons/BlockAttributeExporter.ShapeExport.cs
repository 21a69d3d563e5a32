using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{

    internal partial class BlockAttributeExporter

    {
        /// <summary>
        /// Writes one record per exported object. Columns come first from the caller's field list,
        /// then from the model's checkboxes and, optionally, from block attribute tags.
        /// </summary>
        public static void ExportShapes(List<CYLAVIO.Models.SHP.shpField> fields, ShapeExportModel model)
        {
            Database database = SingletonHolder01115.GetDatabase();
            using (ProgressWindowService progress = SingletonHolder13015.CreateProgressWindow())
            {
                string title = StringTable.ReadInternedString(136379);
                ProgressMessageSetter.SetMessage(progress, title);
                // The shape file is disposed at the end of this block, after the projection has
                // been written to it.
                using (CYLAVIO.Models.ArcShapeFile.ShapeFile shapeFile = Quarry3.CreateShapeFile())
                {
                    // The file is opened with the model's shape type, which decides which branch
                    // below runs.
                    StaticHolder0156.Open(shapeFile, InstanceHolder13014.GetFilePath(model), Sentinel0913.GetShapeType(model));
                    foreach (CYLAVIO.Models.SHP.shpField field in fields)
                    {
                        InstanceHolder13611.AddField(Holder0214.GetFields(shapeFile), StateHolder79.GetName(field), SingletonHolder03610.GetFieldType(field));
                    }
                    // The total is the size of the whole selection, including objects that no
                    // branch exports. The percentage can therefore stop short of the full scale. A
                    // record is only counted once something was written, which needs a non-empty
                    // selection, so the divisions below never divide by zero.
                    int total = SingletonHolder03510.GetCount(SingletonHolder04312.GetSelection(model));
                    int done = ResourceConstants.ReadInt32(91588);
                    List<BlockReference> blocks = StateHolder002.CreateBlockList();
                    ObjectIdCollection ids = SlotHolder118.GetObjectIds(SingletonHolder04312.GetSelection(model));
                    using (Transaction transaction = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
                    {
                        foreach (ObjectId id in ids)
                        {
                            // Returning here leaves through the using blocks. The transaction is
                            // disposed without being committed, the projection is never written,
                            // and the explicit close at the end is skipped; only Dispose runs.
                            if (SharedHolder029.IsCancelled(progress)) return;
                            BlockReference blockReference = VaultHolder.GetObject(transaction, id, (OpenMode)ResourceConstants.ReadInt32(91592)) as BlockReference;
                            if (NullChecker.AreNotEqual(blockReference, null)) InstanceHolder03110.Add(blocks, blockReference);
                        }

                        // Attribute columns are built from one representative block per block
                        // name, taken as the first in each group. A block whose tags differ from
                        // the first block of the same name therefore gets no columns for those
                        // tags.
                        if (SelfHolder135.GetCount(blocks) > ResourceConstants.ReadInt32(91596))
                        {
                            List<BlockReference> distinctBlocks = blocks
                                .GroupBy(reference => DelegateCache.Instance.GetBlockName(reference))
                                .Select(group => DelegateCache.Instance.FirstBlock(group))
                                .ToList();
                            // These columns are added only when at least one block reference was
                            // selected. The block loop writes to them only under the same checkbox
                            // states.
                            if (SingletonHolder03414.IsChecked(model)) InstanceHolder13611.AddField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136414), (CYLAVIO.Models.ArcShapeFile.eFieldType)ResourceConstants.ReadInt32(91600));
                            if (Easel.IsChecked(model)) InstanceHolder13611.AddField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136423), (CYLAVIO.Models.ArcShapeFile.eFieldType)ResourceConstants.ReadInt32(91604));
                            if (RotationFieldOption.IsChecked(model)) InstanceHolder13611.AddField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136434), (CYLAVIO.Models.ArcShapeFile.eFieldType)ResourceConstants.ReadInt32(91608));
                            if (SingletonHolder874.IsChecked(model))
                            {
                                List<CYLAVIO.Models.AttrInfo> attributes = Sentinel363.CreateAttributeList();
                                foreach (BlockReference distinctBlock in distinctBlocks)
                                {
                                    if (SharedHolder029.IsCancelled(progress)) return;
                                    SingletonHolder1398.AddRange(attributes, SingletonHolder01812.GetAttributes(distinctBlock));
                                }
                                foreach (CYLAVIO.Models.AttrInfo attribute in attributes.GroupBy(item => Sentinel0342.GetTag(item)).Select(group => group.First()))
                                {
                                    InstanceHolder13611.AddField(Holder0214.GetFields(shapeFile), Sentinel0342.GetTag(attribute), (CYLAVIO.Models.ArcShapeFile.eFieldType)ResourceConstants.ReadInt32(91612));
                                }
                            }
                        }

                        // Field definitions are written once, after every column has been added.
                        // All the AddField calls above, including the optional name, scale,
                        // rotation and attribute columns, must come before this line, or their
                        // columns will be missing from the file header.
                        SingletonHolder0189.WriteFieldDefinitions(shapeFile);
                        Sentinel0992.SetRecordMode(shapeFile, ResourceConstants.ReadInt32(91616) != 0);

                        // The shape type selects exactly one of the three export branches below,
                        // each compared with its own constant. The type is fixed when the file is
                        // opened at line 26.
                        if ((int)Sentinel0913.GetShapeType(model) == ResourceConstants.ReadInt32(91620))
                        {
                            foreach (BlockReference block in blocks)
                            {
                                if (SharedHolder029.IsCancelled(progress)) return;
                                // Record mode is set again before every block record.
                                Sentinel0992.SetRecordMode(shapeFile, ResourceConstants.ReadInt32(91624) != 0);
                                var vertices = Heather.GetVertices(shapeFile);
                                Point3d position = SingletonHolder120.GetPosition(block);
                                double x = InstanceHolder0562.GetX(ref position);
                                double y = SingletonHolder1395.GetY(ref position);
                                double z = SingletonHolder51.GetZ(ref position);
                                SingletonHolder06015.AddVertex(vertices, x, y, z);
                                // Block coordinates are rounded before they are stored. Text
                                // records at lines 123-125 store the raw values.
                                if (InstanceHolder0114.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(86504)), InstanceHolder1248.Round(x, ResourceConstants.ReadInt32(91628)));
                                if (SingletonHolder01318.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108635)), InstanceHolder1248.Round(y, ResourceConstants.ReadInt32(91632)));
                                if (InstanceHolder00313.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108638)), InstanceHolder1248.Round(z, ResourceConstants.ReadInt32(91636)));
                                if (SingletonHolder0454.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109040)), SingletonHolder05017.GetCenter(block));
                                if (InstanceHolder0582.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109051)), SentinelThirty.GetValue(block));
                                if (SingletonHolder12912.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109068)), Channel2.GetValue(block).ToString());
                                if (InstanceHolder434.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109081)), ZirconToken.GetNormal(block));
                                if (SingletonHolder03414.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136414)), Gondola.GetBlockName(block));
                                // Rotation is scaled by a ratio of two constants and then rounded.
                                // For example, if the ratio were 2 and the rotation 0.5, the
                                // stored value would be 1 before rounding.
                                if (RotationFieldOption.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136434)), InstanceHolder1248.Round(SingletonHolder04710.GetRotation(block) * ResourceConstants.ReadDouble(91640) / ResourceConstants.ReadDouble(91648), ResourceConstants.ReadInt32(91656)));
                                if (Easel.IsChecked(model))
                                {
                                    var scaleField = Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136423));
                                    Scale3d scale = MarkerType014.GetScaleFactors(block);
                                    // Only the X scale factor is stored. Non-uniform Y or Z
                                    // scaling is not shown in the column.
                                    Larch3.SetValue(scaleField, SingletonHolder310.Round(Sentinel0662.GetX(ref scale)));
                                }
                                // When the attribute option is off, this test falls back to a
                                // fixed constant. When it is on, a block writes its attribute
                                // values only if its attribute collection holds more entries than
                                // the threshold. Each tag must match a column added at line 63, or
                                // the field lookup has nothing to resolve against.
                                if ((byte)(!SingletonHolder874.IsChecked(model) ? ResourceConstants.ReadInt32(91664) : (AttributeCounter.GetCount(AttributeCollectionReader.GetAttributeCollection(block)) > ResourceConstants.ReadInt32(91660) ? 1 : 0)) != 0)
                                {
                                    List<CYLAVIO.Models.AttrInfo> blockAttributes = SingletonHolder01812.GetAttributes(block);
                                    foreach (CYLAVIO.Models.AttrInfo attribute in blockAttributes)
                                    {
                                        Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), Sentinel0342.GetTag(attribute)), SentinelHolder134.GetAttributeValue(block, Holder118.GetKey(attribute)));
                                    }
                                }
                                SingletonHolder11915.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91668);
                                // Percent is done divided by total, scaled. With 3 of 12 objects
                                // done, the ratio before scaling is 0.25. The cast to int
                                // truncates.
                                int percent = (int)((double)done / (double)total * ResourceConstants.ReadDouble(91672));
                                Umbra.SetStatus(progress, StaticHolder121.Format(StringTable.ReadInternedString(136445), title, done, total));
                                Sentinel904.SetProgress(progress, percent);
                            }

                            List<DBText> texts = StaticHolder0266.GetTexts(SingletonHolder04312.GetSelection(model));
                            foreach (DBText text in texts)
                            {
                                if (SharedHolder029.IsCancelled(progress)) return;
                                var vertices = Heather.GetVertices(shapeFile);
                                Point3d position = SharedHolder039.GetPosition(text);
                                double x = InstanceHolder0562.GetX(ref position);
                                double y = SingletonHolder1395.GetY(ref position);
                                double z = SingletonHolder51.GetZ(ref position);
                                SingletonHolder06015.AddVertex(vertices, x, y, z);
                                if (InstanceHolder0114.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(86504)), x);
                                if (SingletonHolder01318.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108635)), y);
                                if (InstanceHolder00313.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108638)), z);
                                if (Sprint.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109114)), SingletonHolder923.GetTextString(text));
                                if (Vault.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109131)), SingletonHolder310.Round(InstanceHolder0049.GetRotation(text) * ResourceConstants.ReadDouble(91680) / ResourceConstants.ReadDouble(91688)));
                                if (SingletonHolder1406.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109148)), SingletonHolder04715.GetValue(text));
                                SingletonHolder11915.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91696);
                                int percent = (int)((double)done / (double)total * ResourceConstants.ReadDouble(91700));
                                Umbra.SetStatus(progress, StaticHolder121.Format(StringTable.ReadInternedString(136445), title, done, total));
                                Sentinel904.SetProgress(progress, percent);
                            }

                            List<Point3d> points = SentinelHolder052.GetPoints(SingletonHolder04312.GetSelection(model));
                            foreach (Point3d item in points)
                            {
                                Point3d point = item;
                                if (SharedHolder029.IsCancelled(progress)) return;
                                // Record mode is set again before every point record, as it is for
                                // blocks.
                                Sentinel0992.SetRecordMode(shapeFile, ResourceConstants.ReadInt32(91708) != 0);
                                SingletonHolder06015.AddVertex(Heather.GetVertices(shapeFile), InstanceHolder0562.GetX(ref point), SingletonHolder1395.GetY(ref point), SingletonHolder51.GetZ(ref point));
                                if (InstanceHolder0114.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(86504)), InstanceHolder1248.Round(InstanceHolder0562.GetX(ref point), ResourceConstants.ReadInt32(91712)));
                                if (SingletonHolder01318.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108635)), InstanceHolder1248.Round(SingletonHolder1395.GetY(ref point), ResourceConstants.ReadInt32(91716)));
                                if (InstanceHolder00313.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108638)), InstanceHolder1248.Round(SingletonHolder51.GetZ(ref point), ResourceConstants.ReadInt32(91720)));
                                SingletonHolder11915.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91724);
                                int percent = (int)((double)done / (double)total * ResourceConstants.ReadDouble(91728));
                                Umbra.SetStatus(progress, StaticHolder121.Format(StringTable.ReadInternedString(136445), title, done, total));
                                Sentinel904.SetProgress(progress, percent);
                            }
                        }

                        // Line branch: 2D curves are converted to polylines first, then closed 3D
                        // polylines are handled in a second pass over the same selection.
                        if ((int)Sentinel0913.GetShapeType(model) == ResourceConstants.ReadInt32(91736))
                        {
                            List<Polyline> polylines = MarkerType130.CreatePolylineList();
                            foreach (LanlaZa.EditorInput.SelectedObject selected in SingletonHolder04312.GetSelection(model))
                            {
                                Entity entity = VaultHolder.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selected), (OpenMode)ResourceConstants.ReadInt32(91740)) as Entity;
                                if (entity is Polyline)
                                {
                                    Polyline polyline = entity as Polyline;
                                    // IsClosed is turned into 0 or 1 and compared with a
                                    // configured constant, so this branch keeps polylines whose
                                    // closed state matches that value. The polygon branch below
                                    // instead keeps closed polylines only.
                                    if ((Holder0945.IsClosed(polyline) ? 1 : 0) == ResourceConstants.ReadInt32(91744)) SingletonHolder13112.Add(polylines, polyline);
                                }
                                else if (entity is Line)
                                {
                                    Line line = entity as Line;
                                    Polyline converted = Sentinel893.ToPolyline(line);
                                    Point3d start = StaticHolder046.GetStartPoint(line);
                                    // The converted polyline takes its elevation from the start
                                    // point's Z. A Z that varies along the source curve is
                                    // flattened to that one value.
                                    Sentinel0612.SetElevation(converted, SingletonHolder51.GetZ(ref start));
                                    // Common entity properties are copied from the source curve.
                                    // The property columns written later read from the converted
                                    // polyline, not from the original object.
                                    SingletonHolder485.CopyProperties(line, converted);
                                    SingletonHolder13112.Add(polylines, converted);
                                }
                                else if (entity is Arc)
                                {
                                    Arc arc = entity as Arc;
                                    Polyline converted = InstanceHolder09414.ToPolyline(arc);
                                    Point3d start = StaticHolder046.GetStartPoint(arc);
                                    Sentinel0612.SetElevation(converted, SingletonHolder51.GetZ(ref start));
                                    SingletonHolder485.CopyProperties(arc, converted);
                                    SingletonHolder13112.Add(polylines, converted);
                                }
                                else if (entity is Spline)
                                {
                                    Spline spline = entity as Spline;
                                    Polyline converted = SelfHolder075.ToPolyline(spline) as Polyline;
                                    Point3d start = StaticHolder046.GetStartPoint(spline);
                                    Sentinel0612.SetElevation(converted, SingletonHolder51.GetZ(ref start));
                                    SingletonHolder485.CopyProperties(spline, converted);
                                    SingletonHolder13112.Add(polylines, converted);
                                }
                            }

                            foreach (Polyline polyline in polylines)
                            {
                                // Converted entries are produced by helper calls and may be null;
                                // they are skipped before cloning.
                                if (Singleton125.AreEqual(polyline, null)) continue;
                                // The clone is a copy of the selected polyline, so the conversion
                                // below never alters the database object. The using block disposes
                                // whichever polyline `clone` refers to at that point.
                                Polyline clone = Holder0194.Clone(polyline) as Polyline;
                                if (PolylineClosedCheck.Check(clone))
                                {
                                    clone = SingletonHolder12320.Convert(clone);
                                }
                                using (clone)
                                {
                                    for (int index = ResourceConstants.ReadInt32(91748); index < InstanceHolder035.GetNumberOfVertices(clone); index += ResourceConstants.ReadInt32(91752))
                                    {
                                        var vertices = Heather.GetVertices(shapeFile);
                                        Point3d vertex = SingletonHolder1197.GetPoint3dAt(clone, index);
                                        SingletonHolder06015.AddVertex(vertices, InstanceHolder0562.GetX(ref vertex), SingletonHolder1395.GetY(ref vertex), SingletonHolder51.GetZ(ref vertex));
                                    }
                                    if (SingletonHolder0454.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109040)), SingletonHolder05017.GetCenter(clone));
                                    if (InstanceHolder0582.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109051)), SentinelThirty.GetValue(clone));
                                    if (SingletonHolder12912.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109068)), Channel2.GetValue(clone).ToString());
                                    if (InstanceHolder434.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109081)), ZirconToken.GetNormal(clone));
                                    if (SingletonHolder05914.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136472)), SingletonHolder0766.GetValue(clone));
                                    if (InstanceHolder00313.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108638)), SingletonHolder1189.GetElevation(clone));
                                    // Both values come from the same try block. If either getter
                                    // throws a Teigha exception, both columns receive the fixed
                                    // fallback values. A value already set for the first column is
                                    // overwritten.
                                    try
                                    {
                                        if (Sentinel0253.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109092)), MapleSlot.GetValue(clone));
                                        if (MarkerType069.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109101)), Sentinel0973.GetValue(clone));
                                    }
                                    catch (Teigha.Runtime.Exception)
                                    {
                                        Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109092)), ResourceConstants.ReadInt32(91756));
                                        Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109101)), ResourceConstants.ReadInt32(91760));
                                    }
                                }
                                // If writing a record fails, the loop moves to the next polyline
                                // without counting it, so the progress count skips that object.
                                try
                                {
                                    SingletonHolder11915.WriteRecord(shapeFile);
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                done += ResourceConstants.ReadInt32(91764);
                                double ratio = (double)done / (double)total * ResourceConstants.ReadDouble(91768);
                                Sentinel710.ReportProgress(title, ratio);
                                int percent = (int)((double)done / (double)total * ResourceConstants.ReadDouble(91776));
                                // The null fallback keeps the status text from being set to null.
                                Umbra.SetStatus(progress, title ?? "");
                                Sentinel904.SetProgress(progress, percent);
                            }

                            List<Polyline3d> polylines3d = SingletonHolder00614.CreatePolyline3dList();
                            foreach (LanlaZa.EditorInput.SelectedObject selected in SingletonHolder04312.GetSelection(model))
                            {
                                Entity entity = VaultHolder.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selected), (OpenMode)ResourceConstants.ReadInt32(91784)) as Entity;
                                if (entity is Polyline3d)
                                {
                                    Polyline3d candidate = entity as Polyline3d;
                                    if ((SingletonHolder03918.IsClosed(candidate) ? 1 : 0) == ResourceConstants.ReadInt32(91788))
                                    {
                                        MarkerType125.Add(polylines3d, candidate);
                                    }
                                }
                            }

                            foreach (Polyline3d polyline3d in polylines3d)
                            {
                                Point3dCollection vertices3d = SingletonHolder1193.GetVertices(polyline3d);
                                foreach (Point3d item in vertices3d)
                                {
                                    Point3d vertex = item;
                                    SingletonHolder06015.AddVertex(Heather.GetVertices(shapeFile), InstanceHolder0562.GetX(ref vertex), SingletonHolder1395.GetY(ref vertex), SingletonHolder51.GetZ(ref vertex));
                                }
                                if (SingletonHolder0454.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109040)), SingletonHolder05017.GetCenter(polyline3d));
                                if (InstanceHolder0582.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109051)), SentinelThirty.GetValue(polyline3d));
                                if (SingletonHolder12912.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109068)), Channel2.GetValue(polyline3d).ToString());
                                if (InstanceHolder434.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109081)), ZirconToken.GetNormal(polyline3d));
                                // 3D polylines get a fixed value for this column, where 2D
                                // polylines have theirs computed.
                                if (SingletonHolder05914.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136472)), ResourceConstants.ReadInt32(91792));
                                // Only this getter is guarded for 3D polylines. A failure in the
                                // getter at line 278 is not caught.
                                try
                                {
                                    if (Sentinel0253.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109092)), MapleSlot.GetValue(polyline3d));
                                }
                                catch (Teigha.Runtime.Exception)
                                {
                                    Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109092)), ResourceConstants.ReadInt32(91796));
                                }
                                if (MarkerType069.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109101)), StaticHolder0012.GetValue(polyline3d));
                                if (InstanceHolder00313.IsChecked(model))
                                {
                                    var elevationField = Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108638));
                                    // The elevation column takes the Z of a single vertex picked
                                    // by index. A 3D polyline with no vertices would fail here.
                                    Point3d first = CollectionItemGetter.GetItem(vertices3d, ResourceConstants.ReadInt32(91800));
                                    Larch3.SetValue(elevationField, SingletonHolder51.GetZ(ref first));
                                }
                                SingletonHolder11915.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91804);
                                double ratio = (double)done / (double)total * ResourceConstants.ReadDouble(91808);
                                Sentinel710.ReportProgress(title, ratio);
                                Umbra.SetStatus(progress, title ?? "");
                                Sentinel904.SetProgress(progress, (int)ratio);
                            }
                        }

                        // Area branch: closed polylines, circles, ellipses and hatch outlines are
                        // collected as polylines, then closed 3D polylines follow.
                        if ((int)Sentinel0913.GetShapeType(model) == ResourceConstants.ReadInt32(91816))
                        {
                            List<Polyline> polygons = MarkerType130.CreatePolylineList();
                            foreach (LanlaZa.EditorInput.SelectedObject selected in SingletonHolder04312.GetSelection(model))
                            {
                                Entity entity = VaultHolder.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selected), (OpenMode)ResourceConstants.ReadInt32(91820)) as Entity;
                                if (entity is Polyline)
                                {
                                    Polyline polyline = entity as Polyline;
                                    if (Holder0945.IsClosed(polyline)) SingletonHolder13112.Add(polygons, polyline);
                                }
                                else if (entity is Circle)
                                {
                                    Circle circle = entity as Circle;
                                    Polyline converted = Singleton77.ToPolyline(circle);
                                    Point3d start = StaticHolder046.GetStartPoint(circle);
                                    Sentinel0612.SetElevation(converted, SingletonHolder51.GetZ(ref start));
                                    SingletonHolder485.CopyProperties(circle, converted);
                                    SingletonHolder13112.Add(polygons, converted);
                                }
                                else if (entity is Ellipse)
                                {
                                    Ellipse ellipse = entity as Ellipse;
                                    Polyline converted = Walnut.ToPolyline(ellipse);
                                    Point3d start = StaticHolder046.GetStartPoint(ellipse);
                                    Sentinel0612.SetElevation(converted, SingletonHolder51.GetZ(ref start));
                                    SingletonHolder485.CopyProperties(ellipse, converted);
                                    SingletonHolder13112.Add(polygons, converted);
                                }
                                else if (entity is Hatch)
                                {
                                    Hatch hatch = entity as Hatch;
                                    List<Curve> boundary = Holder1075.GetBoundaryCurves(hatch);
                                    DBObjectCollection curves = SingletonHolder0142.CreateObjectCollection();
                                    foreach (Curve curve in boundary)
                                    {
                                        SingletonHolder1028.Add(curves, curve);
                                    }
                                    DBObjectCollection regions = SingletonHolder03814.CreateRegions(curves);
                                    // Only the first region built from the hatch boundary is used,
                                    // and only the first piece of its explosion. If that piece is
                                    // not a Polyline, the cast yields null and the hatch is
                                    // skipped.
                                    DBObjectCollection exploded = StaticHolder0566.Explode(SingletonHolder06115.GetItem(regions, ResourceConstants.ReadInt32(91824)) as Region);
                                    Polyline outline = SingletonHolder06115.GetItem(exploded, ResourceConstants.ReadInt32(91828)) as Polyline;
                                    // A polyline exploded from a region does not carry the hatch's
                                    // elevation, so it is set here from the hatch.
                                    if (NullChecker.AreNotEqual(outline, null))
                                    {
                                        Sentinel0612.SetElevation(outline, Sentinel982.GetElevation(hatch));
                                        SingletonHolder13112.Add(polygons, outline);
                                    }
                                }
                            }

                            foreach (Polyline polygon in polygons)
                            {
                                Polyline clone = Holder0194.Clone(polygon) as Polyline;
                                if (PolylineClosedCheck.Check(clone))
                                {
                                    clone = SingletonHolder12320.Convert(clone);
                                }
                                using (clone)
                                {
                                    for (int index = ResourceConstants.ReadInt32(91832); index < InstanceHolder035.GetNumberOfVertices(clone); index += ResourceConstants.ReadInt32(91836))
                                    {
                                        var vertices = Heather.GetVertices(shapeFile);
                                        Point3d vertex = SingletonHolder1197.GetPoint3dAt(clone, index);
                                        SingletonHolder06015.AddVertex(vertices, InstanceHolder0562.GetX(ref vertex), SingletonHolder1395.GetY(ref vertex), SingletonHolder51.GetZ(ref vertex));
                                    }
                                    // After the regular vertices, one more vertex is added, taken
                                    // from fixed indices, so the ring written to the file ends
                                    // where it starts. X, Y and Z are read separately and can come
                                    // from different vertex indices.
                                    var closingVertices = Heather.GetVertices(shapeFile);
                                    Point3d closingX = SingletonHolder1197.GetPoint3dAt(clone, ResourceConstants.ReadInt32(91840));
                                    double closeX = InstanceHolder0562.GetX(ref closingX);
                                    Point3d closingY = SingletonHolder1197.GetPoint3dAt(clone, ResourceConstants.ReadInt32(91844));
                                    double closeY = SingletonHolder1395.GetY(ref closingY);
                                    Point3d closingZ = SingletonHolder1197.GetPoint3dAt(clone, ResourceConstants.ReadInt32(91848));
                                    SingletonHolder06015.AddVertex(closingVertices, closeX, closeY, SingletonHolder51.GetZ(ref closingZ));
                                    if (SingletonHolder0454.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109040)), SingletonHolder05017.GetCenter(clone));
                                    if (InstanceHolder0582.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109051)), SentinelThirty.GetValue(clone));
                                    if (SingletonHolder12912.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109068)), Channel2.GetValue(clone).ToString());
                                    if (InstanceHolder434.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109081)), ZirconToken.GetNormal(clone));
                                    if (SingletonHolder05914.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136472)), SingletonHolder0766.GetValue(clone));
                                    if (InstanceHolder00313.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108638)), SingletonHolder1189.GetElevation(clone));
                                    try
                                    {
                                        if (Sentinel0253.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109092)), MapleSlot.GetValue(clone));
                                    }
                                    catch (Teigha.Runtime.Exception)
                                    {
                                        Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109092)), ResourceConstants.ReadInt32(91852));
                                    }
                                    if (MarkerType069.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109101)), Sentinel0973.GetValue(clone));
                                }
                                SingletonHolder11915.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91856);
                                double ratio = (double)done / (double)total * ResourceConstants.ReadDouble(91860);
                                Sentinel710.ReportProgress(title, ratio);
                            }

                            List<Polyline3d> polygons3d = SingletonHolder00614.CreatePolyline3dList();
                            foreach (LanlaZa.EditorInput.SelectedObject selected in SingletonHolder04312.GetSelection(model))
                            {
                                Entity entity = VaultHolder.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selected), (OpenMode)ResourceConstants.ReadInt32(91868)) as Entity;
                                if (entity is Polyline3d)
                                {
                                    Polyline3d candidate = entity as Polyline3d;
                                    if (SingletonHolder03918.IsClosed(candidate))
                                    {
                                        MarkerType125.Add(polygons3d, candidate);
                                    }
                                }
                            }

                            foreach (Polyline3d polygon3d in polygons3d)
                            {
                                Point3dCollection vertices3d = SingletonHolder1193.GetVertices(polygon3d);
                                foreach (Point3d item in vertices3d)
                                {
                                    Point3d vertex = item;
                                    SingletonHolder06015.AddVertex(Heather.GetVertices(shapeFile), InstanceHolder0562.GetX(ref vertex), SingletonHolder1395.GetY(ref vertex), SingletonHolder51.GetZ(ref vertex));
                                }
                                if (SingletonHolder0454.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109040)), SingletonHolder05017.GetCenter(polygon3d));
                                if (InstanceHolder0582.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109051)), SentinelThirty.GetValue(polygon3d));
                                if (SingletonHolder12912.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109068)), Channel2.GetValue(polygon3d).ToString());
                                if (InstanceHolder434.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109081)), ZirconToken.GetNormal(polygon3d));
                                if (SingletonHolder05914.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(136472)), ResourceConstants.ReadInt32(91872));
                                if (InstanceHolder00313.IsChecked(model))
                                {
                                    var elevationField = Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(108638));
                                    // Same rule as the open 3D polylines: elevation is the Z of
                                    // one indexed vertex, not an average.
                                    Point3d first = CollectionItemGetter.GetItem(vertices3d, ResourceConstants.ReadInt32(91876));
                                    Larch3.SetValue(elevationField, SingletonHolder51.GetZ(ref first));
                                }
                                try
                                {
                                    if (Sentinel0253.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109092)), MapleSlot.GetValue(polygon3d));
                                }
                                catch (Teigha.Runtime.Exception)
                                {
                                    Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109092)), ResourceConstants.ReadInt32(91880));
                                }
                                if (MarkerType069.IsChecked(model)) Larch3.SetValue(Sentinel1345.GetField(Holder0214.GetFields(shapeFile), StringTable.ReadInternedString(109101)), StaticHolder0012.GetValue(polygon3d));
                                SingletonHolder11915.WriteRecord(shapeFile);
                            }
                            // Unlike the other loops, the counter is advanced once after all
                            // closed 3D polylines are written, not once per record. The reported
                            // ratio lags behind the actual work.
                            done += ResourceConstants.ReadInt32(91884);
                            double polygonRatio = (double)done / (double)total * ResourceConstants.ReadDouble(91888);
                            Sentinel710.ReportProgress(title, polygonRatio);
                        }
                        InstanceHolder11914.Commit(transaction);
                    }

                    // The projection is written only after the transaction commits. A cancel
                    // before this point leaves the shapefile without a projection file.
                    CYLAVIO.Models.Projection projection = BlockExporter.ParseProjection(ProjectionTextReader.GetProjectionText(model));
                    CYLAVIO.Models.UnitLANNODEX unit = InstanceHolder06612.GetUnit(model);
                    string unitLabel = StringTable.ReadInternedString(136491);
                    // False easting and northing are scaled from the projection values by the unit
                    // factor. For example, with a projection value of 1000, a factor of 2 and a
                    // multiplier of 1, the result is 500.
                    double falseEasting = Tablet.GetValue(projection) / InstanceHolder0069.GetFactor(ref unit) * Sentinel1192.GetValue(projection);
                    double falseNorthing = Tablet.GetValue(projection) / InstanceHolder0069.GetFactor(ref unit) * FalseNorthing.GetValue(projection);
                    string format = StringTable.ReadInternedString(136809);
                    // The argument slots and their indices come from constants. They must line up
                    // with the placeholders in the format string read at line 440.
                    object[] arguments = new object[ResourceConstants.ReadInt32(91896)];
                    arguments[ResourceConstants.ReadInt32(91900)] = InstanceHolder1248.Round(falseEasting, ResourceConstants.ReadInt32(91904));
                    arguments[ResourceConstants.ReadInt32(91908)] = InstanceHolder1248.Round(falseNorthing, ResourceConstants.ReadInt32(91912));
                    arguments[ResourceConstants.ReadInt32(91916)] = Meadow6.GetName(ref unit);
                    arguments[ResourceConstants.ReadInt32(91920)] = InstanceHolder0069.GetFactor(ref unit);
                    string unitDefinition = InstanceHolder09712.Format(format, arguments);
                    string projectionText = InstanceHolder10418.BuildProjection(ProjectionTextReader.GetProjectionText(model), unitLabel, unitDefinition);
                    InstanceHolder11414.WriteProjection(shapeFile, projectionText);
                }
                ProgressWindowCloser.Close(progress);
            }
        }
    }

}
