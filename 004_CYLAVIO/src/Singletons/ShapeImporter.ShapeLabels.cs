/*
 * Builds text labels for imported shapefile data. CreatePolylineLabels turns a shapefile polyline
 * into a temporary database polyline and places label anchors along it, or a single anchor when
 * the curve is short. It gives each anchor a rotation taken from the direction of the nearby
 * segment, then turns every anchor into a DBText using one justification chosen from the position
 * string. CreateShapeLabels walks the records of a shape file and derives one point per record,
 * projecting it when the import view model's long/lat flag is set. It emits a TopCenter DBText,
 * offset from that point, for each record whose named field has a value. Both methods build and
 * return a new list.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Models.SHP;
using CYLAVIO.Models.Carto;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.ViewModels.Import_VMs;
using IID = LanlaZa.ApplicationServices;
using IIDG = LanlaZa.Geometry;
using IIDI = LanlaZa.Interop;
using IIDIG = LanlaZa.Interop.Geometry;
using ITG = Teigha.Geometry;
using ITDB = Teigha.DatabaseServices;
using System.Windows.Forms;
using System.Windows.Media;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal partial class ShapeImporter
    {
        /// <summary>
        /// Each returned DBText copies its anchor's point, text and angle. Because of that, the
        /// temporary polyline can be disposed before the list is returned.
        /// </summary>
        public static List<ITDB.DBText> CreatePolylineLabels(shpPolyLine polyLine_os, string labelText, string position = "Center", double textHeight = 1, double interval = 100)
        {
            IID::Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            ITDB::Database db = DocumentDatabaseGetter.GetDatabase(doc);
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(doc);

            List<ITDB.DBText> dbTextList_os = DbTextListFactory.Call();
            List<LabelAnchor> ipntList = LabelAnchorListFactory.Call();

            // The polyline is rebuilt from the converted shapefile points and exists only inside
            // this using block, so nothing may keep a reference to it afterwards.
            using (ITDB::Polyline polyLine = PointsToPolylineConverter.Call(ShpPolylineConverter.Invoke(polyLine_os)))
            {
                // lastIndex comes from the vertex count minus a resource constant. It serves both
                // as the end-vertex index tested below and as the upper bound of the vertex scan.
                int lastIndex = PolylineVertexCounter.Invoke(polyLine) - ResourceConstants.ReadInt32(100456);
                List<ITDB.Line> lines = LineListFactory.Call();

                // Only curves longer than interval get repeated labels. For example, length 350
                // with interval 100 gives num = Floor(3.5) = 3, while length 80 goes to the
                // single-label branch.
                if (PolylineLengthMeasurer.Invoke(polyLine) > interval)
                {
                    int num = Convert.ToInt32(Math.Floor(PolylineLengthMeasurer.Invoke(polyLine) / interval));
                    // The first anchor sits at a resource-defined distance along the curve and
                    // records a resource-defined distance value rather than a multiple of
                    // interval.
                    LabelAnchor ipnt_value_start_n = LabelAnchorFactory.Call(CurvePointAtDistanceGetter.Invoke(polyLine, ResourceConstants.ReadDouble(100460)));
                    LabelAnchorDistanceSetter.Invoke(ipnt_value_start_n, ResourceConstants.ReadDouble(100468));
                    LabelAnchorTextSetter.Invoke(ipnt_value_start_n, labelText);
                    LabelAnchorListAdder.Invoke(ipntList, ipnt_value_start_n);

                    // Anchor n lies at distance interval * n along the curve; for example, n = 2
                    // with interval 100 is 200 units in. The loop keeps going while the comparison
                    // of n with num matches a resource flag.
                    for (int n = ResourceConstants.ReadInt32(100476); (n > num ? 1 : 0) == ResourceConstants.ReadInt32(100484); n += ResourceConstants.ReadInt32(100480))
                    {
                        ITG::Point3d pnt = CurvePointAtDistanceGetter.Invoke(polyLine, interval * n);
                        LabelAnchor ipnt_n = LabelAnchorFactory.Call(pnt);
                        LabelAnchorDistanceSetter.Invoke(ipnt_n, interval * n);
                        LabelAnchorTextSetter.Invoke(ipnt_n, labelText);
                        LabelAnchorListAdder.Invoke(ipntList, ipnt_n);
                    }

                    // The rotation for each anchor is chosen by case. One case is an anchor that
                    // coincides with a resource-indexed vertex; another is an anchor at the
                    // lastIndex vertex. Any other anchor is first matched against interior
                    // vertices and then, depending on the search flag, placed by its curve
                    // parameter.
                    foreach (LabelAnchor ipnt in ipntList)
                    {
                        if (Point3dEqualityChecker.Call(LabelAnchorPointReader.Invoke(ipnt), PolylinePoint3dAtIndexGetter.Invoke(polyLine, ResourceConstants.ReadInt32(100488))))
                        {
                            double value_pre = ResourceConstants.ReadDouble(100492);

                            // The temporary line runs from the anchor to another vertex. It exists
                            // only to read its angle and is disposed straight away.
                            using (ITDB.Line line_next = Point3dLineFactory.Call(LabelAnchorPointReader.Invoke(ipnt), PolylinePoint3dAtIndexGetter.Invoke(polyLine, ResourceConstants.ReadInt32(100500))))
                            {
                                value_pre = LineAngleReader.Invoke(line_next);
                            }

                            // Angles inside a range bounded by two resource values are replaced by
                            // first - (second - angle), which shifts them by the difference of two
                            // constants. The same adjustment is repeated in every branch below.
                            if ((value_pre > ResourceConstants.ReadDouble(100504) ? (value_pre < ResourceConstants.ReadDouble(100512) ? 1 : 0) : ResourceConstants.ReadInt32(100520)) != 0)
                            {
                                value_pre = ResourceConstants.ReadDouble(100524) - (ResourceConstants.ReadDouble(100532) - value_pre);
                            }
                            LabelAnchorAngleSetter.Invoke(ipnt, value_pre);

                        }
                        else if (Point3dEqualityChecker.Call(LabelAnchorPointReader.Invoke(ipnt), PolylinePoint3dAtIndexGetter.Invoke(polyLine, lastIndex)))
                        {
                            double value_suf = ResourceConstants.ReadDouble(100540);
                            // At the end vertex the line runs from an earlier vertex to the
                            // anchor, so the label follows the direction of the incoming segment
                            // instead of a following one.
                            using (ITDB.Line line_pre = Point3dLineFactory.Call(PolylinePoint3dAtIndexGetter.Invoke(polyLine, lastIndex - ResourceConstants.ReadInt32(100548)), LabelAnchorPointReader.Invoke(ipnt)))
                            {
                                value_suf = LineAngleReader.Invoke(line_pre);
                            }
                            if ((value_suf > ResourceConstants.ReadDouble(100552) ? (value_suf < ResourceConstants.ReadDouble(100560) ? 1 : 0) : ResourceConstants.ReadInt32(100568)) != 0)
                            {
                                value_suf = ResourceConstants.ReadDouble(100572) - (ResourceConstants.ReadDouble(100580) - value_suf);
                            }
                            LabelAnchorAngleSetter.Invoke(ipnt, value_suf);
                        }
                        else
                        {
                            double value;
                            bool findResult = ResourceConstants.ReadInt32(100588) != 0;
                            // This scans vertices below lastIndex for one equal to the anchor. On
                            // a match the angle comes from the line to a later vertex, findResult
                            // is set and the scan stops.
                            for (int i = ResourceConstants.ReadInt32(100592); i < lastIndex; i += ResourceConstants.ReadInt32(100648))
                            {
                                if (Point3dEqualityChecker.Call(LabelAnchorPointReader.Invoke(ipnt), PolylinePoint3dAtIndexGetter.Invoke(polyLine, i)))
                                {
                                    value = ResourceConstants.ReadDouble(100596);

                                    using (ITDB.Line line = Point3dLineFactory.Call(LabelAnchorPointReader.Invoke(ipnt), PolylinePoint3dAtIndexGetter.Invoke(polyLine, i + ResourceConstants.ReadInt32(100604))))
                                    {
                                        value = LineAngleReader.Invoke(line);
                                    }

                                    if ((value > ResourceConstants.ReadDouble(100608) ? (value < ResourceConstants.ReadDouble(100616) ? 1 : 0) : ResourceConstants.ReadInt32(100624)) != 0)
                                    {
                                        value = ResourceConstants.ReadDouble(100628) - (ResourceConstants.ReadDouble(100636) - value);
                                    }

                                    LabelAnchorAngleSetter.Invoke(ipnt, value);
                                    findResult = ResourceConstants.ReadInt32(100644) != 0;
                                    break;
                                }
                            }
                            // This fallback runs when findResult matches a resource flag. The
                            // curve parameter d at the anchor brackets it between two vertices;
                            // for example, d = 2.4 uses vertices 2 and 3.
                            if ((findResult ? 1 : 0) == ResourceConstants.ReadInt32(100652))
                            {
                                try
                                {
                                    double d = CurveParameterAtPointReader.Invoke(polyLine, LabelAnchorPointReader.Invoke(ipnt));
                                    ITG::Point3d p1 = PolylinePoint3dAtIndexGetter.Invoke(polyLine, Convert.ToInt32(Math.Floor(d)));
                                    ITG::Point3d p2 = PolylinePoint3dAtIndexGetter.Invoke(polyLine, Convert.ToInt32(Math.Ceiling(d)));
                                    double segmentValue = ResourceConstants.ReadDouble(100656);
                                    using (ITDB.Line line = Point3dLineFactory.Call(p1, p2))
                                    {
                                        segmentValue = LineAngleReader.Invoke(line);
                                    }
                                    if ((segmentValue > ResourceConstants.ReadDouble(100664) ? (segmentValue < ResourceConstants.ReadDouble(100672) ? 1 : 0) : ResourceConstants.ReadInt32(100680)) != 0)
                                    {
                                        segmentValue = ResourceConstants.ReadDouble(100684) - (ResourceConstants.ReadDouble(100692) - segmentValue);
                                    }
                                    LabelAnchorAngleSetter.Invoke(ipnt, segmentValue);
                                }
                                catch (Teigha.Runtime.Exception) { }
                            }
                        }
                    }
                }
                else
                {
                    // A short curve gets one anchor at its length divided by a resource constant.
                    // No distance or angle is set on it, so its label rotation is the anchor's
                    // default.
                    ITG::Point3d dir = CurvePointAtDistanceGetter.Invoke(polyLine, PolylineLengthMeasurer.Invoke(polyLine) / ResourceConstants.ReadDouble(100700));
                    LabelAnchor ipnt_dir = LabelAnchorFactory.Call(dir);
                    LabelAnchorTextSetter.Invoke(ipnt_dir, labelText);
                    LabelAnchorListAdder.Invoke(ipntList, ipnt_dir);
                }

                // TopCenter is used whenever position matches none of the three interned strings,
                // including the default "Center" if it differs from them.
                ITDB.AttachmentPoint ap = ITDB.AttachmentPoint.TopCenter;
                if (TextEqualityTester.AreEqual(position, StringTable.ReadInternedString(76125)))
                    ap = ITDB.AttachmentPoint.MiddleLeft;
                else if (TextEqualityTester.AreEqual(position, StringTable.ReadInternedString(36583)))
                    ap = ITDB.AttachmentPoint.MiddleCenter;
                else if (TextEqualityTester.AreEqual(position, StringTable.ReadInternedString(36590)))
                    ap = ITDB.AttachmentPoint.MiddleRight;

                // Every anchor becomes one DBText. All of them share the justification and height,
                // while each carries its own formatted text, point and rotation.
                foreach (LabelAnchor pnt in ipntList)
                {
                    ITDB.DBText dbText = DbTextFactory.Create2();
                    DbTextStringSetter.Invoke(dbText, SingletonHolder06815.FormatMessage(LabelAnchorTextReader.Invoke(pnt)));
                    DbTextJustifySetter.Invoke(dbText, ap);
                    DbTextPositionSetter.Invoke(dbText, LabelAnchorPointReader.Invoke(pnt));
                    DbTextHeightColorSetter.Invoke(dbText, textHeight);
                    TextRotationSetter.Invoke(dbText, LabelAnchorAngleGetter.Invoke(pnt));
                    TextLabelListAppender.Invoke(dbTextList_os, dbText);
                }
            }

            return dbTextList_os;
        }

        /// <summary>
        /// The labelPosition and offset arguments only influence the offset vector from
        /// GetLabelOffset; justification is fixed to TopCenter.
        /// </summary>
        public static List<ITDB.DBText> CreateShapeLabels(ShapeFile shapeFile_os, Import_SHP_VM importShpVm_os, string fieldName, string labelPosition = "5", double textHeight = 1, double offset = 1)
        {
            List<ITDB.DBText> dbTextList_os = DbTextListFactory.Call();
            Teigha.Runtime.ProgressMeter progressMeter = ProgressMeterFactory.Call();

            ProgressMeterLimitSetter.Invoke(progressMeter, ShapeRecordCounter.Invoke(shapeFile_os));
            ProgressMeterStarter.Invoke(progressMeter, StringTable.ReadInternedString(145531));
            // Seeking to record ii must come before reading vertices or fields, because those
            // reads use the shape file's current record.
            for (int ii = ResourceConstants.ReadInt32(100724); ii < ShapeRecordCounter.Invoke(shapeFile_os); ii = ii + ResourceConstants.ReadInt32(100732))
            {
                ShapeFileRecordSeeker.Invoke(shapeFile_os, ii);
                // Records with no vertices keep this default point, which is the origin, and are
                // labelled there.
                ITG::Point3d labelPoint = new ITG::Point3d();
                // labelPoint is overwritten on each pass, so the record's last vertex (projected
                // if the flag is set) decides where the label goes.
                foreach (Vertice vertex in ShapeFileVerticesReader.Invoke(shapeFile_os))
                {
                    labelPoint = new ITG::Point3d(ShapeVertexXReader.Invoke(vertex), ShapeVertexYGetter.Invoke(vertex), ObjectToDoubleConverter.ToDouble2((object)ShapeVertexZGetter.Invoke(vertex)));

                    // Projection happens per vertex, inside the loop. Only X and Y are converted,
                    // and the original Z is carried over unchanged.
                    if (ShpLongLatFlagReader.Invoke(importShpVm_os))
                    {
                        (projXY, string) outPut = BlockExporter.ToProjected
                            (
                            Holder0443.Invoke(importShpVm_os),
                            ShapeImportProjectionGetter.Invoke(importShpVm_os),
                            ProjXyFactory.Call(Point3dPlanarCoordinateReader.Call(ref labelPoint), Point3dYReader.Call(ref labelPoint)),
                            InstanceHolder692.Invoke(importShpVm_os),
                            ShpImportTargetUnitReader.Invoke(importShpVm_os)
                            );

                        projXY projXY = outPut.Item1;
                        string sysCode = outPut.Item2;
                        labelPoint = new ITG::Point3d(ProjectedPointEastingGetter.Invoke(projXY), ProjectedPointNorthingGetter.Invoke(projXY), Point3dZReader.Call(ref labelPoint));
                    }
                }

                // A null field value means no label for this record, though the progress meter
                // still advances. Non-null values pass through FormatMessage before use.
                string attribute = ShapeFieldValueGetter.Invoke(ShapeFieldByNameGetter.Invoke(ShapeFileFieldsGetter.Invoke(shapeFile_os), fieldName)) == null ? null : SingletonHolder06815.FormatMessage(ShapeFieldValueGetter.Invoke(ShapeFieldByNameGetter.Invoke(ShapeFileFieldsGetter.Invoke(shapeFile_os), fieldName)));
                if (attribute != null)
                {
                    ITDB.DBText dbText = DbTextFactory.Create2();
                    DbTextStringSetter.Invoke(dbText, attribute);
                    DbTextJustifySetter.Invoke(dbText, ITDB.AttachmentPoint.TopCenter);
                    // The text position is the derived point plus the vector from GetLabelOffset,
                    // so the label's anchor sits offset from the record point.
                    DbTextPositionSetter.Invoke(dbText, Point3dVectorAdder.Call(labelPoint, GetLabelOffset(labelPosition, offset)));
                    DbTextHeightColorSetter.Invoke(dbText, textHeight);
                    TextLabelListAppender.Invoke(dbTextList_os, dbText);
                }

                // The meter is stepped and pending UI and WinForms events are processed after
                // every record, so long imports keep the interface updating.
                ProgressMeterStepper.Invoke(progressMeter);
                PendingUiEventsProcessor.Call();
                WinFormsEventPump.Call();
            }
            // The meter is stopped only after all records have been visited.
            ProgressMeterStopper.Invoke(progressMeter);

            return dbTextList_os;
        }
    }
}
