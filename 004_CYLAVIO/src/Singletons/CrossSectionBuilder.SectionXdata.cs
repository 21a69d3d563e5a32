/*
 * Writes cross-section line metadata as extended data under the XdataApps.xdataXLNapp application,
 * and builds attribute definitions. MeasureAlignmentOffset works on one line: it replaces the Z of
 * both endpoints with fixed values and reads the xdata the line already holds. It then finds where
 * the line crosses an alignment polyline and rewrites the xdata with the station and along-line
 * distance of that crossing. WriteXsecLinesXdata stamps a whole list of section lines in one
 * transaction, using values the caller has already computed. CreateAttributeDefinition returns a
 * configured attribute definition that is not yet in any database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using IcEntities = LanlaZa.ApplicationServices;
using IcEditor = LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
namespace Singletons {
    internal partial class CrossSectionBuilder {
        /// <summary>
        /// The section name and label found in the line's current xdata are carried into the new
        /// xdata. Station and distance are recomputed from the alignment.
        /// </summary>
        public static void MeasureAlignmentOffset(ObjectId lineId, Alignment alignment) {
            IcEntities.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            IcEditor.Editor editor = SingletonHolder1052.GetEditor(document);
            // The alignment's start station is added to distances measured along the polyline, so
            // the stations written below are alignment chainage rather than raw polyline length.
            double startStation = AlignmentHolder.GetStartStation(alignment);
            // The lock is taken before the transaction and released only after the transaction is
            // disposed, so every edit happens while the document is locked.
            IcEntities.DocumentLock documentLock = DocumentLocker.LockDocument(document);
            try {
                Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
                try {
                    // The open mode comes from a resource constant, and UpgradeOpen on the next
                    // line makes the line writable before its endpoints change.
                    Line line = TransactionObjectOpener.GetObject(transaction, lineId, (OpenMode)ResourceConstants.ReadInt32(147720)) as Line;
                    DbObjectModificationAccess.UpgradeOpen(line);
                    Point3d point = CurveStartPointReader.GetStartPoint(line);
                    // X and Y of each endpoint are kept, and only Z is replaced, with values read
                    // from resource constants.
                    double startX = Point3dPlanarCoordinateReader.GetX(ref point);
                    point = CurveStartPointReader.GetStartPoint(line);
                    LineStartPointSetter.SetStartPoint(line, new Point3d(startX, Point3dYReader.GetY(ref point), ResourceConstants.ReadDouble(147724)));
                    point = CurveEndPointReader.GetEndPoint(line);
                    double endX = Point3dPlanarCoordinateReader.GetX(ref point);
                    point = CurveEndPointReader.GetEndPoint(line);
                    LineEndPointSetter.SetEndPoint(line, new Point3d(endX, Point3dYReader.GetY(ref point), ResourceConstants.ReadDouble(147732)));
                    ResultBuffer xdata = ApplicationXDataReader.ReadXData(line, XdataApps.xdataXLNapp);
                    TypedValue[] values = ResultBufferArrayConverter.GetTypedValues(xdata);
                    string sectionName = "";
                    string sectionCode = "";
                    string sectionLabel = "";
                    double sectionOffset = ResourceConstants.ReadDouble(147740);
                    // Two stored layouts are accepted. When the entry count equals a fixed count,
                    // one entry holds a combined string that is split on a single separator
                    // character to give name and code. Otherwise name, code, label and offset are
                    // read from fixed positions. In the combined layout the label stays empty and
                    // the offset keeps its default.
                    if (values.Length == ResourceConstants.ReadInt32(147748)) {
                        string combined = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(147752)]));
                        char[] separators = new char[ResourceConstants.ReadInt32(147756)];
                        separators[ResourceConstants.ReadInt32(147760)] = (char)ResourceConstants.ReadInt32(147764);
                        // If the combined string splits into fewer pieces than the positions read
                        // below, the indexing throws and the transaction is disposed without
                        // committing.
                        string[] parts = StringSplitter.Split(combined, separators);
                        sectionName = SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(147768)]);
                        sectionCode = parts[ResourceConstants.ReadInt32(147772)];
                    } else {
                        sectionName = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(147776)]));
                        sectionCode = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(147780)]));
                        sectionLabel = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(147784)]));
                        // The offset is stored as text and parsed back into a number.
                        sectionOffset = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(147788)])));
                    }
                    ObjectId polylineId = AlignmentObjectIdGetter.GetPolylineId(alignment);
                    Polyline polyline = TransactionObjectOpener.GetObject(transaction, polylineId, (OpenMode)ResourceConstants.ReadInt32(147792)) as Polyline;
                    Point3dCollection intersections = Point3dCollectionFactory.CreatePointCollection();
                    // Every crossing point between polyline and line is added to intersections,
                    // and the intersect mode comes from a resource constant.
                    EntityIntersector.IntersectWith(polyline, line, (Intersect)ResourceConstants.ReadInt32(147796), intersections, IntPtr.Zero, IntPtr.Zero);
                    // Station and distance start from defaults and are written unchanged when no
                    // crossing qualifies. Distance also keeps its default if its lookup fails.
                    double station = ResourceConstants.ReadDouble(147800);
                    double distance = ResourceConstants.ReadDouble(147808);
                    // Crossings are used only when their count exceeds a threshold, and they are
                    // sorted only when there are more than a second threshold. Sorting decides
                    // which point comes first.
                    if (Point3dCollectionCounter.GetCount(intersections) > ResourceConstants.ReadInt32(147816)) {
                        if (Point3dCollectionCounter.GetCount(intersections) > ResourceConstants.ReadInt32(147820)) intersections = Point3dCollectionSorter.SortPoints(intersections);
                        IEnumerator enumerator = PointEnumeratorProvider.GetEnumerator(intersections);
                        try {
                            while (EnumeratorMoveNextCaller.MoveNext2(enumerator)) {
                                Point3d intersection = (Point3d)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
                                // The crossing is snapped onto the line, and that point is then
                                // snapped onto the polyline, so GetDistAtPoint receives a point
                                // that lies on the polyline.
                                Point3d onLine = CurveClosestPointFinder.GetClosestPointTo(line, intersection, ResourceConstants.ReadInt32(147824) != 0);
                                point = CurveStartPointReader.GetStartPoint(line);
                                double distanceFromStart = Point3dDistanceMeasurer.DistanceTo(ref point, onLine);
                                Point3d onAlignment = CurveClosestPointFinder.GetClosestPointTo(polyline, onLine, ResourceConstants.ReadInt32(147828) != 0);
                                // Example: with a start station of 1000 and the snapped point 250
                                // units along the polyline, station becomes 1250.
                                station = CurveDistAtPointGetter.GetDistAtPoint(polyline, onAlignment) + startStation;
                                // A Teigha exception from the distance lookup is swallowed, so the
                                // station is still written and distance stays at its previous
                                // value.
                                try {
                                    Point3d closest = CurveClosestPointFinder.GetClosestPointTo(line, onLine, ResourceConstants.ReadInt32(147840) != 0);
                                    distance = LineDistanceAtPointGetter.GetDistAtPoint(line, closest);
                                } catch (Teigha.Runtime.Exception) {
                                }
                                // Only the first crossing is used, because the loop exits after
                                // one pass.
                                break;
                            }
                        } finally {
                            // The enumerator is disposed only if it implements IDisposable.
                            IDisposable disposable = enumerator as IDisposable;
                            if (disposable != null) ResourceDisposeInvoker.Dispose2(disposable);
                        }
                    }
                    DbObjectModificationAccess.UpgradeOpen(line);
                    // The new buffer holds the application name, section name, label, station,
                    // polyline handle and distance, each with a type code read from a resource
                    // constant.
                    TypedValue[] newValues = new TypedValue[ResourceConstants.ReadInt32(147844)];
                    newValues[ResourceConstants.ReadInt32(147848)] = new TypedValue(ResourceConstants.ReadInt32(147852), XdataApps.xdataXLNapp);
                    newValues[ResourceConstants.ReadInt32(147856)] = new TypedValue(ResourceConstants.ReadInt32(147860), sectionName);
                    newValues[ResourceConstants.ReadInt32(147864)] = new TypedValue(ResourceConstants.ReadInt32(147868), sectionLabel);
                    newValues[ResourceConstants.ReadInt32(147872)] = new TypedValue(ResourceConstants.ReadInt32(147876), DoubleBoxer.Box(ref station));
                    // The handle is stored as text, which, unlike an ObjectId, stays the same
                    // across drawing sessions.
                    newValues[ResourceConstants.ReadInt32(147880)] = new TypedValue(ResourceConstants.ReadInt32(147884), DbObjectHandleReader.GetHandle(polyline).ToString());
                    newValues[ResourceConstants.ReadInt32(147888)] = new TypedValue(ResourceConstants.ReadInt32(147892), DoubleBoxer.Box(ref distance));
                    ResultBuffer newXdata = TypedValueResultBufferFactory.CreateResultBuffer(newValues);
                    // Because the buffer includes the application name, this replaces whatever
                    // that application had stored on the line instead of appending to it.
                    DbObjectXDataSetter.SetXData(line, newXdata);
                    TransactionCommitter.Commit(transaction);
                } finally {
                    // If anything above throws, Commit is never reached, and disposing the
                    // transaction discards every change, including the endpoint edits.
                    if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
                }
            } finally {
                // The lock is released last, after the transaction has been disposed.
                if (documentLock != null) ResourceDisposeInvoker.Dispose2(documentLock);
            }
        }
        /// <summary>
        /// Writes one xdata record per section line, using each entry's station, group name and
        /// left offset, plus the alignment name and handle from the caller. All lines share one
        /// transaction, so on an exception none of them is updated, and an empty list commits with
        /// no changes. No document lock is taken here.
        /// </summary>
        public static void WriteXsecLinesXdata(List<XSECLINE> sectionLines, string alignmentName, ObjectId alignmentId) {
            Database database = WorkingDatabaseGetter.GetDatabase();
            Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
            try {
                List<XSECLINE>.Enumerator enumerator = SectionLineEnumeratorFactory.GetEnumerator(sectionLines);
                try {
                    while (SectionLineEnumeratorMover.MoveNext(ref enumerator)) {
                        XSECLINE sectionLine = SectionLineEnumeratorCurrentReader.GetCurrent(ref enumerator);
                        // Each line is opened through the ObjectId carried by its XSECLINE and
                        // then upgraded for writing.
                        Entity entity = (Entity)TransactionObjectOpener.GetObject(transaction, SectionLineIdReader.GetObjectId(sectionLine), (OpenMode)ResourceConstants.ReadInt32(148080));
                        DbObjectModificationAccess.UpgradeOpen(entity);
                        // Seven values are assigned: application name, alignment name, group name,
                        // station, the line's own handle, left offset and alignment handle.
                        TypedValue[] values = new TypedValue[ResourceConstants.ReadInt32(148084)];
                        values[ResourceConstants.ReadInt32(148088)] = new TypedValue(ResourceConstants.ReadInt32(148092), XdataApps.xdataXLNapp);
                        values[ResourceConstants.ReadInt32(148096)] = new TypedValue(ResourceConstants.ReadInt32(148100), alignmentName);
                        values[ResourceConstants.ReadInt32(148104)] = new TypedValue(ResourceConstants.ReadInt32(148108), SectionLineGroupNameReader.GetName(sectionLine));
                        double station = SectionLineChainageReader.GetStation(sectionLine);
                        values[ResourceConstants.ReadInt32(148112)] = new TypedValue(ResourceConstants.ReadInt32(148116), DoubleBoxer.Box(ref station));
                        ObjectId lineId = SectionLineIdReader.GetObjectId(sectionLine);
                        // The line's own handle is stored next to the alignment handle, so the
                        // record names both objects.
                        values[ResourceConstants.ReadInt32(148120)] = new TypedValue(ResourceConstants.ReadInt32(148124), ObjectIdHandleReader.GetHandle(ref lineId).ToString());
                        double offset = SectionLineLeftOffsetReader.GetOffset(sectionLine);
                        values[ResourceConstants.ReadInt32(148128)] = new TypedValue(ResourceConstants.ReadInt32(148132), DoubleBoxer.Box(ref offset));
                        values[ResourceConstants.ReadInt32(148136)] = new TypedValue(ResourceConstants.ReadInt32(148140), ObjectIdHandleReader.GetHandle(ref alignmentId).ToString());
                        ResultBuffer xdata = TypedValueResultBufferFactory.CreateResultBuffer(values);
                        DbObjectXDataSetter.SetXData(entity, xdata);
                    }
                } finally {
                    enumerator.Dispose();
                }
                // Commit runs once, after every line in the list has been processed.
                TransactionCommitter.Commit(transaction);
            } finally {
                // Disposing an uncommitted transaction discards the xdata written for every line
                // in the batch.
                if (transaction != null) {
                    ResourceDisposeInvoker.Dispose2(transaction);
                }
            }
        }
        /// <summary>
        /// The returned definition is not in any database or block, so the caller must append it
        /// and add it to a transaction, or dispose it. Colour index and height are passed through
        /// without a range check.
        /// </summary>
        public static AttributeDefinition CreateAttributeDefinition(Point3d position, String prompt, String tag, int colorIndex, double height) {
            AttributeDefinition definition = AttributeDefinitionFactory.Create();
            // The alignment point and the position are both set to the same point, so the text
            // sits there whichever justification the constant selects.
            TextAlignmentPointSetter.SetAlignmentPoint(definition, position);
            // The invisible flag comes from a resource constant.
            AttributeInvisibleSetter.SetFlag(definition, ResourceConstants.ReadInt32(148144) != 0);
            AttributeDefinitionPromptSetter.SetPrompt(definition, prompt);
            AttributeDefinitionTagSetter.SetTag(definition, tag);
            // The default text value comes from the string table.
            DbTextStringSetter.SetTextString(definition, StringTable.ReadInternedString(146073));
            DbTextHeightColorSetter.SetHeight(definition, height);
            DbTextJustifySetter.SetJustify(definition, (AttachmentPoint)ResourceConstants.ReadInt32(148148));
            EntityColorIndexSetter.SetColorIndex(definition, colorIndex);
            DbTextPositionSetter.SetPosition(definition, position);
            return definition;
        }
    }
}
