/*
 * Builds unrotated-to-upright elevation labels along a contour polyline. The first pass chooses
 * anchor points: one every `spacing` units from the start when the line is longer than `spacing`,
 * otherwise a single midpoint. The second pass gives each spaced anchor the direction of the
 * segment it lies on. The last pass turns every anchor into a DBText that carries `label` as
 * extended data. The texts are returned without being added to any database, so the caller must
 * append them.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class ContourBuilder
    {
        // method to create and return DBTexts along a Polyline along with their rotation
        public static List<DBText> PlaceTextAlongPolyline(Polyline polyline, string label, string placed = "Center", double hortOffset = 1, double spacing = 100, int dupCount = 0)
        {
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.CurrentDocument;
            Database dataBase = doc.Database;
            Editor editor = doc.Editor;
            List<DBText> dbTextList = new List<DBText>();
            var verticies = new List<LabelAnchor>();
            // Index of the last vertex, used to recognise the end point and to reach the final
            // segment.
            var n = polyline.NumberOfVertices - 1;
            var textData = label;
            if (polyline.Length > spacing)
            {
                // Anchors go at 0, spacing, 2·spacing and so on up to this count. For example,
                // length 250 and spacing 100 give 2, so anchors sit at 0, 100 and 200; a length of
                // exactly 300 puts the last anchor on the end point.
                int cntr = (int)Math.Floor(polyline.Length / spacing);
                var startPnt = polyline.GetPointAtDist(0.0);

                var startPlus = new LabelAnchor(startPnt);
                startPlus.dist = 0.0;
                // The elevation is printed with dupCount decimals, so elevation 12.5 with dupCount
                // 2 becomes "12.50".
                startPlus.Label = polyline.Elevation.ToString(string.Format("F{0}", dupCount));
                verticies.Add(startPlus);
                for (int q = 1; q <= cntr; q++)
                {
                    var coord = polyline.GetPointAtDist(spacing * q);
                    var pnt = new LabelAnchor(coord);

                    pnt.dist = spacing * q;
                    pnt.Label = polyline.Elevation.ToString(string.Format("F{0}", dupCount));
                    verticies.Add(pnt);
                }

                // turn each label along the segment it lies on
                foreach (var cntrlPnt in verticies)
                {
                    var point = cntrlPnt.Point;
                    // The start and end points are matched before interior vertices because the
                    // first and last segments must be measured towards the line's inside.
                    if (point == polyline.GetPoint3dAt(0))
                    {
                        using (var segment = new Line(point, polyline.GetPoint3dAt(1)))
                        {
                            cntrlPnt.angle = UprightAngle(segment.Angle);
                        }
                    }
                    else if (point == polyline.GetPoint3dAt(n))
                    {
                        using (var segment = new Line(polyline.GetPoint3dAt(n - 1), point))
                        {
                            cntrlPnt.angle = UprightAngle(segment.Angle);
                        }
                    }
                    else
                    {
                        bool found = false;
                        // An anchor that sits exactly on an interior vertex takes the direction of
                        // the segment leaving that vertex.
                        for (int i = 1; i < n; i++)
                        {
                            if (point == polyline.GetPoint3dAt(i))
                            {
                                using (var segment = new Line(point, polyline.GetPoint3dAt(i + 1)))
                                {
                                    cntrlPnt.angle = UprightAngle(segment.Angle);
                                }
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            try
                            {
                                // Between vertices, the floor and ceiling of the curve parameter
                                // name the vertices bounding the anchor's segment; a parameter of
                                // 2.4 gives the segment from vertex 2 to vertex 3.
                                var param = polyline.GetParameterAtPoint(point);
                                var segStart = polyline.GetPoint3dAt((int)Math.Floor(param));
                                var segEnd = polyline.GetPoint3dAt((int)Math.Ceiling(param));
                                using (var segment = new Line(segStart, segEnd))
                                {
                                    cntrlPnt.angle = UprightAngle(segment.Angle);
                                }
                            }
                            catch (Teigha.Runtime.Exception)
                            {
                            }
                        }
                    }
                }
            }
            else
            {
                // Lines no longer than `spacing` get one midpoint label, and its angle is never
                // set here.
                var mid = polyline.GetPointAtDist(polyline.Length / 2);
                var midpnt = new LabelAnchor(mid);
                midpnt.Label = polyline.Elevation.ToString(string.Format("F{0}", dupCount));
                verticies.Add(midpnt);
            }

            // center is default
            AttachmentPoint placedAt = AttachmentPoint.BaseCenter;
            // Any value other than these three strings keeps the BaseCenter default.
            if (placed == "Center") placedAt = AttachmentPoint.BaseCenter;
            else if (placed == "Left") placedAt = AttachmentPoint.BaseLeft;
            else if (placed == "Right") placedAt = AttachmentPoint.BaseRight;
            //for each cntrlPnt in the verticies create DBText
            foreach (var cntrlPnt in verticies)
            {
                var attrbts = new ResultBuffer();
                // The XData names the contour registered application, followed by the original
                // label string.
                attrbts.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.ContXDataApp));
                attrbts.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, textData));
                DBText newText = new DBText();
                newText.TextString = cntrlPnt.Label.ToString();
                newText.Justify = placedAt;
                newText.Position = cntrlPnt.Point;
                // `hortOffset` is used as the text height.
                newText.Height = hortOffset;
                newText.Rotation = cntrlPnt.angle;
                // The layer is named after the label itself.
                newText.Layer = label;
                newText.XData = attrbts;
                dbTextList.Add(newText);
            }
            return dbTextList;
        }

        // keeps text readable by flipping angles that would render it upside down
        private static double UprightAngle(double angle)
        {
            // Angles strictly between 90° and 270° are turned by 180°; for example, 2.0 rad
            // becomes about −1.14 rad, so the text reads left to right along the same line.
            if (angle > Math.PI / 2 && angle < Math.PI * 1.5)
            {
                angle = angle - Math.PI;
            }
            return angle;
        }
    }
}
