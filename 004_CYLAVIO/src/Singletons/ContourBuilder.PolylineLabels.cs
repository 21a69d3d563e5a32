/*
 * Builds elevation text labels spaced along a polyline and returns them as DBText objects that are
 * not yet added to a drawing. A list of anchors is built first: one anchor when the polyline is no
 * longer than the derived interval, otherwise a start anchor plus one anchor per whole interval.
 * Each anchor then gets a rotation from the polyline segment it lies on. In a final pass, each
 * anchor is turned into a DBText with the chosen justification, height, layer and extended data.
 */
using Singletons;
using LanlaZa.ApplicationServices;
using LanlaZa.Interop;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Ogr = OSGeo.OGR.Ogr;


namespace Singletons
{
    internal partial class ContourBuilder
    {
        // Internal: Vytvoří popisy po úsecích délky
        public static List<DBText> CreateLabelsAlongPolyline(Polyline polyline, string layerName, string justification = "Center", double textHeight = 1f, double interval = 100f, int decimals = 0)
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);
            List<DBText> texts = DbTextListFactory.CreateTextList();
            List<LabelAnchor> anchors = LabelAnchorListFactory.CreateAnchorList();
            // The interval is recomputed here from the polyline length divided by a stored
            // constant, before any use, so the spacing depends on the polyline's own length.
            interval = PolylineLengthMeasurer.GetLength(polyline) / ResourceConstants.ReadDouble(81120);
            // lastVertex is an index derived from the vertex count; the rotation pass compares
            // anchors against the vertex at this index and bounds its vertex search with it.
            int lastVertex = PolylineVertexCounter.GetVertexCount(polyline) - ResourceConstants.ReadInt32(81128);
            List<Line> lines = LineListFactory.CreateLineList();
            // The default attachment is kept unless the justification text matches one of the
            // three string-table entries tested below; the first match wins.
            AttachmentPoint attachment = (AttachmentPoint)ResourceConstants.ReadInt32(81336);
            if (TextEqualityTester.AreEqual(justification, StringTable.ReadInternedString(76125)))
            {
                attachment = (AttachmentPoint)ResourceConstants.ReadInt32(81340);
            }
            else if (TextEqualityTester.AreEqual(justification, StringTable.ReadInternedString(36583)))
            {
                attachment = (AttachmentPoint)ResourceConstants.ReadInt32(81344);
            }
            else if (TextEqualityTester.AreEqual(justification, StringTable.ReadInternedString(36590)))
            {
                attachment = (AttachmentPoint)ResourceConstants.ReadInt32(81348);
            }
            // A polyline no longer than the interval gets one label, from the else branch; longer
            // ones get a label at the start distance plus one per interval.
            if (PolylineLengthMeasurer.GetLength(polyline) > interval)
            {
                // Floor keeps only whole intervals, e.g. a length of 250 with an interval of 100
                // gives labelCount 2.
                int labelCount = Convert.ToInt32(Math.Floor(PolylineLengthMeasurer.GetLength(polyline) / interval));
                LabelAnchor startAnchor = LabelAnchorFactory.CreateAnchor(CurvePointAtDistanceGetter.GetPointAtDistance(polyline, ResourceConstants.ReadDouble(81132)));
                LabelAnchorDistanceSetter.SetDistance(startAnchor, ResourceConstants.ReadDouble(81140));
                LabelAnchor firstLabel = startAnchor;
                // Every label shows the same value, the polyline elevation, formatted with the
                // decimals count inserted into a string-table format pattern.
                double startValue = PolylineDisplayPropertyReader.GetElevation(polyline);
                LabelAnchorTextSetter.SetText(firstLabel, DoubleToTextFormatter.FormatValue(ref startValue, string.Format(StringTable.ReadInternedString(29429), decimals)));
                LabelAnchorListAdder.Add(anchors, startAnchor);
                for (int labelIndex = 1; labelIndex <= labelCount; labelIndex++)
                {
                    // Math.Min clamps the distance to the polyline length, so rounding in interval
                    // * labelIndex cannot ask for a point past the end; with the example above the
                    // distances are 100 and 200.
                    double distance = Math.Min(interval * labelIndex, PolylineLengthMeasurer.GetLength(polyline));
                    Point3d intervalPoint = CurvePointAtDistanceGetter.GetPointAtDistance(polyline, distance);
                    LabelAnchor intervalAnchor = LabelAnchorFactory.CreateAnchor(intervalPoint);
                    LabelAnchorDistanceSetter.SetDistance(intervalAnchor, distance);
                    LabelAnchor secondLabel = intervalAnchor;
                    startValue = PolylineDisplayPropertyReader.GetElevation(polyline);
                    LabelAnchorTextSetter.SetText(secondLabel, DoubleToTextFormatter.FormatValue(ref startValue, string.Format(StringTable.ReadInternedString(29429), decimals)));
                    LabelAnchorListAdder.Add(anchors, intervalAnchor);
                }
                // Each anchor's rotation is chosen by where it lies: on the vertex at a stored
                // index, on lastVertex, on another vertex found by a search, or else on a segment
                // located by curve parameter.
                foreach (LabelAnchor anchor in anchors)
                {
                    if (Point3dEqualityChecker.PointsEqual(LabelAnchorPointReader.GetPosition(anchor), PolylinePoint3dAtIndexGetter.GetVertexPoint(polyline, ResourceConstants.ReadInt32(81148))))
                    {
                        using (Line firstSegment = Point3dLineFactory.CreateLine(LabelAnchorPointReader.GetPosition(anchor), PolylinePoint3dAtIndexGetter.GetVertexPoint(polyline, ResourceConstants.ReadInt32(81152))))
                        {
                            // The rotation is the angle of a temporary line from this anchor to
                            // another stored-index vertex; the using block disposes that line once
                            // the angle is read.
                            double angle = LineAngleReader.GetAngle(firstSegment);
                            // An angle inside the stored bounds is remapped by the constant
                            // arithmetic on the next line before it is stored; the conditional
                            // picks the upper-bound test or a stored flag depending on the
                            // lower-bound test.
                            if (angle > ResourceConstants.ReadDouble(81156) ? angle < ResourceConstants.ReadDouble(81164) : ResourceConstants.ReadInt32(81172) != 0)
                            {
                                angle = ResourceConstants.ReadDouble(81176) - (ResourceConstants.ReadDouble(81184) - angle);
                            }
                            LabelAnchorAngleSetter.SetRotation(anchor, angle);
                        }
                    }
                    else if (Point3dEqualityChecker.PointsEqual(LabelAnchorPointReader.GetPosition(anchor), PolylinePoint3dAtIndexGetter.GetVertexPoint(polyline, lastVertex)))
                    {
                        // For the anchor on lastVertex, the line runs from an earlier vertex to
                        // the anchor, so its direction follows the polyline toward its end.
                        using (Line lastSegment = Point3dLineFactory.CreateLine(PolylinePoint3dAtIndexGetter.GetVertexPoint(polyline, lastVertex - ResourceConstants.ReadInt32(81192)), LabelAnchorPointReader.GetPosition(anchor)))
                        {
                            double lastAngle = LineAngleReader.GetAngle(lastSegment);
                            if (lastAngle > ResourceConstants.ReadDouble(81196) ? lastAngle < ResourceConstants.ReadDouble(81204) : ResourceConstants.ReadInt32(81212) != 0)
                            {
                                lastAngle = ResourceConstants.ReadDouble(81216) - (ResourceConstants.ReadDouble(81224) - lastAngle);
                            }
                            LabelAnchorAngleSetter.SetRotation(anchor, lastAngle);
                        }
                    }
                    else
                    {
                        // onVertex starts at a stored value and is changed only when the search
                        // below finds a vertex equal to the anchor position.
                        bool onVertex = ResourceConstants.ReadInt32(81232) != 0;
                        // The vertex search runs from a stored start index with a stored step and
                        // stops before lastVertex, because that vertex was handled by the previous
                        // branch.
                        for (int vertexIndex = ResourceConstants.ReadInt32(81236); vertexIndex < lastVertex; vertexIndex += ResourceConstants.ReadInt32(81284))
                        {
                            if (Point3dEqualityChecker.PointsEqual(LabelAnchorPointReader.GetPosition(anchor), PolylinePoint3dAtIndexGetter.GetVertexPoint(polyline, vertexIndex)))
                            {
                                using (Line vertexSegment = Point3dLineFactory.CreateLine(LabelAnchorPointReader.GetPosition(anchor), PolylinePoint3dAtIndexGetter.GetVertexPoint(polyline, vertexIndex + ResourceConstants.ReadInt32(81240))))
                                {
                                    double vertexAngle = LineAngleReader.GetAngle(vertexSegment);
                                    if (vertexAngle > ResourceConstants.ReadDouble(81244) ? vertexAngle < ResourceConstants.ReadDouble(81252) : ResourceConstants.ReadInt32(81260) != 0)
                                    {
                                        vertexAngle = ResourceConstants.ReadDouble(81264) - (ResourceConstants.ReadDouble(81272) - vertexAngle);
                                    }
                                    LabelAnchorAngleSetter.SetRotation(anchor, vertexAngle);
                                }
                                // The break leaves the search on the first vertex that matches, so
                                // later equal vertices never override the rotation.
                                onVertex = ResourceConstants.ReadInt32(81280) != 0;
                                break;
                            }
                        }
                        // The fallback runs only when the flag still equals the stored value
                        // tested here, meaning no vertex in the search matched the anchor.
                        if ((onVertex ? 1 : 0) == ResourceConstants.ReadInt32(81288))
                        {
                            try
                            {
                                // For a Teigha polyline, the integer part of the curve parameter
                                // is the segment index, so its floor and ceiling give the vertices
                                // at both ends of the segment holding the anchor.
                                double parameter = CurveParameterAtPointReader.GetParameterAtPoint(polyline, LabelAnchorPointReader.GetPosition(anchor));
                                Point3d segmentStart = PolylinePoint3dAtIndexGetter.GetVertexPoint(polyline, Convert.ToInt32(Math.Floor(parameter)));
                                Point3d segmentEnd = PolylinePoint3dAtIndexGetter.GetVertexPoint(polyline, Convert.ToInt32(Math.Ceiling(parameter)));
                                using (Line segment = Point3dLineFactory.CreateLine(segmentStart, segmentEnd))
                                {
                                    double segmentAngle = LineAngleReader.GetAngle(segment);
                                    if (segmentAngle > ResourceConstants.ReadDouble(81292) ? segmentAngle < ResourceConstants.ReadDouble(81300) : ResourceConstants.ReadInt32(81308) != 0)
                                    {
                                        segmentAngle = ResourceConstants.ReadDouble(81312) - (ResourceConstants.ReadDouble(81320) - segmentAngle);
                                    }
                                    LabelAnchorAngleSetter.SetRotation(anchor, segmentAngle);
                                }
                            }
                            catch (Teigha.Runtime.Exception) { }
                        }
                    }
                }
            }
            else
            {
                // The single label sits at the polyline length divided by a stored constant; no
                // rotation is set for it, so its text takes the anchor's rotation as it is.
                Point3d middlePoint = CurvePointAtDistanceGetter.GetPointAtDistance(polyline, PolylineLengthMeasurer.GetLength(polyline) / ResourceConstants.ReadDouble(81328));
                LabelAnchor middleAnchor = LabelAnchorFactory.CreateAnchor(middlePoint);
                LabelAnchor middleLabel = middleAnchor;
                double startValue = PolylineDisplayPropertyReader.GetElevation(polyline);
                LabelAnchorTextSetter.SetText(middleLabel, DoubleToTextFormatter.FormatValue(ref startValue, string.Format(StringTable.ReadInternedString(29429), decimals)));
                LabelAnchorListAdder.Add(anchors, middleAnchor);
            }
            // Every anchor becomes exactly one DBText, in the order the anchors were added,
            // starting with the start anchor.
            foreach (LabelAnchor labelAnchor in anchors)
            {
                // Each label gets its own result buffer, holding the contour application name and
                // a string-table value under stored type codes, so labels do not share extended
                // data.
                ResultBuffer xdata = ResultBufferFactory.CreateResultBuffer();
                ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(81352), XdataApps.ContXDataApp));
                ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(81356), StringTable.ReadInternedString(132110)));
                DBText text = DbTextFactory.Create2();
                // The anchor text passes through FormatMessage before it becomes the text string.
                DbTextStringSetter.SetTextString(text, SingletonHolder06815.FormatMessage(LabelAnchorTextReader.GetText(labelAnchor)));
                DbTextJustifySetter.SetJustify(text, attachment);
                DbTextPositionSetter.SetPosition(text, LabelAnchorPointReader.GetPosition(labelAnchor));
                DbTextHeightColorSetter.SetHeight(text, textHeight);
                TextRotationSetter.SetRotation(text, LabelAnchorAngleGetter.GetRotation(labelAnchor));
                DBText label = text;
                // The layer is set by name; this method does not check that the layer exists.
                EntityLayerSetter.SetLayer(label, layerName);
                DbObjectXDataSetter.SetXData(label, xdata);
                TextLabelListAppender.Add(texts, label);
            }
            // The texts are returned without being appended to a database or transaction, so the
            // caller must add them to the drawing.
            return texts;
        }
    }
}
