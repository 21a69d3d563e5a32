/*
 * Draws a latitude/longitude graticule into the given block table record inside the caller's
 * transaction, which the caller must commit. It works out the grid interval and the lat/lon extent
 * from the view model, then lists every multiple of the interval that falls inside that extent.
 * Each meridian and parallel is sampled at a fixed number of points, projected with the selected
 * ellipsoid and transformation, snapped at its ends onto the frame, and drawn as a spline or a
 * polyline. Ticks and labels go at both ends of each line, and crosses at the intersections and an
 * outer border are optional.
 */
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.EditorInput;
using LanlaZa.Colors;
using CYLAVIO.Models.Common;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.ViewModels.Cartography_VMs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CYLAVIO.Models;
using CYLAVIO.ViewModels;
using CYLAVIO.Geo_Engine;
using CYLAVIO.Drafting;
using System.IO.Compression;
using icRegex = LanlaZa.Text.RegularExpressions;
using CYLAVIO.Utils.UI;
using AcadApp = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Helpers
{
    public partial class Cartography_Labelling_Helper
    {
        public static void CreateGraticuleGrid(GridInputViewModel vm, BlockTableRecord btr, Transaction tr)
        {
            // These layer names are only assigned to the entities here; nothing in this method
            // creates the layers.
            const string frameLayer = "GRATICULE_FRAME";
            const string lineLayer = "GRATICULE_LINES";
            const string tickLayer = "GRATICULE_TICKS";
            const string labelLayer = "GRATICULE_LABELS";
            const string crossLayer = "GRATICULE_CROSSES";
            // A projected line end within this distance of its frame edge is kept as it is;
            // anything farther is moved onto the edge.
            const double snapTolerance = 1e-6;
            // Factor of TickLength that sets the extra space between a tick's outer end and its
            // label anchor.
            const double labelGap = 0.6;

            // Get document, database etc...
            Document acDoc = AcadApp.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            RefreshLabelLayers(0);

            // Project Ellipsoid & Datum
            Ellipsoid fromEllipsoid = new Ellipsoid((SPEllipsoid)vm.SelectedFromSystem.Ellipsoid, (Models.Geodetic.HeightSystem)vm.SelectedFromSystem.HeightSystem, false);

            TRF trf = new TRF();
            // Fills the TRF by ref from the selected system's setting; every projection below uses
            // it.
            EngineTransformData.TransformationData(ref trf, vm.SelectedFromSystem.TRF);

            BlockTable acBlkTbl = (BlockTable)tr.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);

            // Builds the grid steps from the view model's degree, minute and second fields; they
            // are used as decimal degrees below.
            double lonInt = DmsToDecimal(vm.XInt, vm.LonIntMinVal, vm.LonIntSecVal);
            double latInt = DmsToDecimal(vm.YInt, vm.LatIntMinVal, vm.LatIntSecVal);

            // A zero or negative step would make the list loops below never finish, so nothing is
            // drawn. RefreshLabelLayers has already run by this point.
            if (lonInt <= 0 || latInt <= 0) { return; }

            // Taking Min/Max lets the two corners be given in either order.
            double minLat = Math.Min(vm.TLLat.lat, vm.BRLat.lat);
            double maxLat = Math.Max(vm.TLLat.lat, vm.BRLat.lat);

            double minLon = Math.Min(vm.TLLat.lon, vm.BRLat.lon);
            double maxLon = Math.Max(vm.TLLat.lon, vm.BRLat.lon);

            // Number of sample points per grid line, so each line has 49 segments. The tick and
            // label code relies on the last index being cols - 1.
            int cols = 50;

            // Horizontal and vertical tick lengths both come from TickLength, so the crosses and
            // margins below end up as plain multiples of it.
            double xMax = vm.TickLength;
            double yMax = vm.TickLength;

            var lons = new System.Collections.Generic.List<double>();
            // Starts at the first multiple of the step at or above minLon. For example, minLon
            // 10.3 with a step of 0.25 gives Ceiling(41.2) = 42, so the first value is 10.5, then
            // 10.75 and so on. The 1e-9 lets a value equal to maxLon through in spite of rounding
            // in the repeated additions.
            for (double lon = Math.Ceiling(minLon / lonInt) * lonInt; lon <= maxLon + 1e-9; lon += lonInt)
                lons.Add(lon);

            var lats = new System.Collections.Generic.List<double>();
            // Same rule as the longitudes: only multiples of latInt inside [minLat, maxLat] get a
            // parallel, so the frame edges themselves get none unless they fall on a multiple.
            for (double lat = Math.Ceiling(minLat / latInt) * latInt; lat <= maxLat + 1e-9; lat += latInt)
                lats.Add(lat);

            // Map frame
            Polyline outline = EngineGeometryBuilder.CreateRectanglePolyline(vm.BottomLeftCorner, vm.TopRightCorner);
            outline.Layer = frameLayer;
            outline.ConstantWidth = 0;
            ObjectId idOutline = btr.AppendEntity(outline);
            tr.AddNewlyCreatedDBObject(outline, true);

            // Frame edges used to snap the graticule line ends
            var bottom = new Teigha.DatabaseServices.Line(outline.GetPoint3dAt(0), outline.GetPoint3dAt(1));
            // The edges come from vertices 0–3 of the frame polyline. The snapping below assumes
            // 0→1 is the bottom edge, 3→2 the top, 1→2 the right and 0→3 the left.
            var top = new Teigha.DatabaseServices.Line(outline.GetPoint3dAt(3), outline.GetPoint3dAt(2));
            var right = new Teigha.DatabaseServices.Line(outline.GetPoint3dAt(1), outline.GetPoint3dAt(2));
            var left = new Teigha.DatabaseServices.Line(outline.GetPoint3dAt(0), outline.GetPoint3dAt(3));

            // longitude lines
            foreach (double lon in lons)
            {
                var pts = new Point3dCollection();
                for (int i = 0; i < cols; i++)
                {
                    // Steps latitude evenly from minLat (i = 0) to maxLat (i = 49). For example,
                    // 40.00 to 40.49 gives steps of 0.01, and only the two end samples are
                    // snapped.
                    double lat = minLat + i * (maxLat - minLat) / (cols - 1);
                    LatLon latlon = LatLonStringHandling.DecimalDegreeToLatLon(lat, lon);
                    projXY proj = EngineTransformData.ProjXYFromLatLon(latlon, fromEllipsoid, trf, vm.SelectedFromSystem, vm.TransformIn);
                    var srcPt = new Point3d(proj.X, proj.Y, 0);

                    if (i == 0)
                    {
                        // GetClosestPointTo with extend false clamps to the edge segment itself,
                        // so the snapped start never lies past the frame corners.
                        if (bottom.GetClosestPointTo(srcPt, false).DistanceTo(srcPt) > snapTolerance)
                            srcPt = bottom.GetClosestPointTo(srcPt, false);
                    }
                    else if (i == cols - 1)
                    {
                        if (top.GetClosestPointTo(srcPt, false).DistanceTo(srcPt) > snapTolerance)
                            srcPt = top.GetClosestPointTo(srcPt, false);
                    }
                    pts.Add(srcPt);
                }

                if (vm.BezierFit)
                {
                    // The fit runs through the sampled points with order 2 and zero fit tolerance,
                    // so the curve passes through every projected point.
                    var spline = new Spline(pts, 2, 0.0);
                    spline.Layer = lineLayer;
                    ObjectId idOutline2 = btr.AppendEntity(spline);
                    tr.AddNewlyCreatedDBObject(spline, true);
                }
                else
                {
                    // Each vertex has zero bulge and width, giving straight segments between the
                    // samples.
                    var poly = new Polyline();
                    for (int k = 0; k < pts.Count; k++)
                        poly.AddVertexAt(k, new Point2d(pts[k].X, pts[k].Y), 0, 0, 0);
                    poly.Layer = lineLayer;
                    btr.AppendEntity(poly);
                    tr.AddNewlyCreatedDBObject(poly, true);
                }

                // Top tick point
                Point3d PointTicksTop = pts[cols - 1];

                // Bottom tick point
                Point3d PointTicksBottom = pts[0];

                // create Top tick
                Teigha.DatabaseServices.Line lineTickTop = new Teigha.DatabaseServices.Line(
                    new Point3d(PointTicksTop.X, PointTicksTop.Y + yMax, 0),
                    new Point3d(PointTicksTop.X, PointTicksTop.Y, 0));
                lineTickTop.Layer = tickLayer;
                Teigha.DatabaseServices.Line tickTop = lineTickTop;

                // create Bottom tick
                Teigha.DatabaseServices.Line lineTickBottom = new Teigha.DatabaseServices.Line(
                    new Point3d(PointTicksBottom.X, PointTicksBottom.Y, 0),
                    new Point3d(PointTicksBottom.X, PointTicksBottom.Y - yMax, 0));
                lineTickBottom.Layer = tickLayer;
                Teigha.DatabaseServices.Line tickBottom = lineTickBottom;


                // add Top tick
                ObjectId tickTopID = btr.AppendEntity(tickTop);
                tr.AddNewlyCreatedDBObject(tickTop, true);

                // add Bottom tick
                ObjectId tickBottomID = btr.AppendEntity(tickBottom);
                tr.AddNewlyCreatedDBObject(tickBottom, true);


                // Add Top labels
                string labelText = FormatDms(lon, true, vm.LabelPrecision);
                // The anchor sits TickLength × 0.6 beyond the tick end. For example, TickLength 2
                // puts it 2 + 1.2 = 3.2 above the line end, and BottomCenter makes the text extend
                // away from the frame.
                DBText textTop = CreateLabelText(labelText, new Point3d(PointTicksTop.X, PointTicksTop.Y + yMax + vm.TickLength * labelGap, 0), 0, vm.TickLength, AttachmentPoint.BottomCenter);

                // Add Bottom labels
                DBText textBottom = CreateLabelText(labelText, new Point3d(PointTicksBottom.X, PointTicksBottom.Y - yMax - vm.TickLength * labelGap, 0), 0, vm.TickLength, AttachmentPoint.TopCenter);

                // texttextTopCopy is the same object as textTop, so this single statement puts
                // both labels on the label layer.
                DBText texttextTopCopy = textTop;
                texttextTopCopy.Layer = textBottom.Layer = labelLayer;

                // add Top label text
                btr.AppendEntity(textTop);
                tr.AddNewlyCreatedDBObject(textTop, true);

                // add Bottom label text
                btr.AppendEntity(textBottom);
                tr.AddNewlyCreatedDBObject(textBottom, true);
            }

            // latitude lines
            foreach (double lat in lats)
            {
                var pts = new Point3dCollection();

                for (int i = 0; i < cols; i++)
                {
                    // Longitude is sampled from minLon to maxLon in 49 equal steps, and the first
                    // and last samples are snapped to the left and right edges.
                    double lon = minLon + i * (maxLon - minLon) / (cols - 1);
                    LatLon latlon = LatLonStringHandling.DecimalDegreeToLatLon(lat, lon);
                    projXY proj = EngineTransformData.ProjXYFromLatLon(latlon, fromEllipsoid, trf, vm.SelectedFromSystem, vm.TransformIn);
                    var srcPt = new Point3d(proj.X, proj.Y, 0);

                    if (i == 0)
                    {
                        if (left.GetClosestPointTo(srcPt, false).DistanceTo(srcPt) > snapTolerance)
                            srcPt = left.GetClosestPointTo(srcPt, false);
                    }
                    else if (i == cols - 1)
                    {
                        if (right.GetClosestPointTo(srcPt, false).DistanceTo(srcPt) > snapTolerance)
                            srcPt = right.GetClosestPointTo(srcPt, false);
                    }
                    pts.Add(srcPt);
                }

                if (vm.BezierFit)
                {
                    var spline = new Spline(pts, 2, 0.0);
                    spline.Layer = lineLayer;
                    ObjectId idOutline2 = btr.AppendEntity(spline);
                    tr.AddNewlyCreatedDBObject(spline, true);
                }
                else
                {
                    var poly = new Polyline();
                    for (int k = 0; k < pts.Count; k++)
                        poly.AddVertexAt(k, new Point2d(pts[k].X, pts[k].Y), 0, 0, 0);
                    poly.Layer = lineLayer;
                    btr.AppendEntity(poly);
                    tr.AddNewlyCreatedDBObject(poly, true);
                }

                // Left tick point
                Point3d PointTicksLeft = pts[0];

                // Right tick point
                Point3d PointTicksRight = pts[cols - 1];

                // create Left tick
                Teigha.DatabaseServices.Line lineTickLeft = new Teigha.DatabaseServices.Line(
                    new Point3d(PointTicksLeft.X, PointTicksLeft.Y, 0),
                    new Point3d(PointTicksLeft.X - xMax, PointTicksLeft.Y, 0));
                lineTickLeft.Layer = tickLayer;
                Teigha.DatabaseServices.Line tickLeft = lineTickLeft;

                // create Right tick
                Teigha.DatabaseServices.Line lineTickRight = new Teigha.DatabaseServices.Line(
                    new Point3d(PointTicksRight.X + xMax, PointTicksRight.Y, 0),
                    new Point3d(PointTicksRight.X, PointTicksRight.Y, 0));
                lineTickRight.Layer = tickLayer;
                Teigha.DatabaseServices.Line tickRight = lineTickRight;


                // add Left tick
                ObjectId tickLeftID = btr.AppendEntity(tickLeft);
                tr.AddNewlyCreatedDBObject(tickLeft, true);

                // add Right tick
                ObjectId tickRightID = btr.AppendEntity(tickRight);
                tr.AddNewlyCreatedDBObject(tickRight, true);


                // Add Left labels
                string labelText = FormatDms(lat, false, vm.LabelPrecision);
                // MiddleRight on the left label and MiddleLeft on the right label keep each text's
                // near edge TickLength × 0.6 away from its tick.
                DBText textTop = CreateLabelText(labelText, new Point3d(PointTicksLeft.X - xMax - vm.TickLength * labelGap, PointTicksLeft.Y, 0), 0, vm.TickLength, AttachmentPoint.MiddleRight);

                // Add Right labels
                DBText textBottom = CreateLabelText(labelText, new Point3d(PointTicksRight.X + xMax + vm.TickLength * labelGap, PointTicksRight.Y, 0), 0, vm.TickLength, AttachmentPoint.MiddleLeft);

                DBText texttextTopCopy = textTop;
                texttextTopCopy.Layer = textBottom.Layer = labelLayer;

                // add Left label text
                btr.AppendEntity(textTop);
                tr.AddNewlyCreatedDBObject(textTop, true);

                // add Right label text
                btr.AppendEntity(textBottom);
                tr.AddNewlyCreatedDBObject(textBottom, true);
            }

            // Add crosses at the grid intersections
            if (vm.CornerTicksAndLabels)
            {
                // Each lon × lat pair gets one cross of two lines. For example, 4 meridians and 3
                // parallels give 24 lines.
                foreach (var lon in lons)
                {
                    foreach (var lat in lats)
                    {
                        var latlon = LatLonStringHandling.DecimalDegreeToLatLon(lat, lon);
                        // Intersections are projected without snapping, so each cross sits on the
                        // true projected position.
                        var proj = EngineTransformData.ProjXYFromLatLon(latlon, fromEllipsoid, trf, vm.SelectedFromSystem, vm.TransformIn);
                        var spot = new Point3d(proj.X, proj.Y, 0);

                        // Since xMax and yMax are both TickLength, each arm spans TickLength on
                        // either side of the spot. For example, TickLength 2 gives a 4-unit cross.
                        double tickLen = Math.Min(xMax, yMax) * 2;
                        // create horizontal arm
                        var lineA = new Teigha.DatabaseServices.Line(
                            new Point3d(spot.X - tickLen / 2, spot.Y, 0),
                            new Point3d(spot.X + tickLen / 2, spot.Y, 0));
                        lineA.Layer = crossLayer;
                        var ticksLonLineLeft = lineA;

                        // create vertical arm
                        var lineB = new Teigha.DatabaseServices.Line(
                            new Point3d(spot.X, spot.Y - tickLen / 2, 0),
                            new Point3d(spot.X, spot.Y + tickLen / 2, 0));
                        lineB.Layer = crossLayer;
                        var ticksLatLineLeft = lineB;

                        ObjectId ticksLonLineLeftID = btr.AppendEntity(ticksLonLineLeft);
                        tr.AddNewlyCreatedDBObject(ticksLonLineLeft, true);

                        ObjectId ticksLatLineLeftID = btr.AppendEntity(ticksLatLineLeft);
                        tr.AddNewlyCreatedDBObject(ticksLatLineLeft, true);
                    }
                }
            }

            // Outer border around ticks and labels
            if (vm.DrawOuterFrame)
            {
                // The side margins are 9 × TickLength and the top and bottom margins 3 ×
                // TickLength. For example, TickLength 2 gives 18 and 6, leaving room for the
                // longer latitude labels at the sides.
                double marginX = xMax + vm.TickLength * 8;
                double marginY = yMax + vm.TickLength * 2;

                // The corner variable only fetches X and Y from each corner in turn, so the border
                // is correct whichever corner is lower or further left.
                Point3d corner = vm.BottomLeftCorner;
                double cornerX = corner.X;
                corner = vm.TopRightCorner;
                double minX = Math.Min(cornerX, corner.X) - marginX;
                corner = vm.BottomLeftCorner;
                double cornerY = corner.Y;
                corner = vm.TopRightCorner;
                Point3d frameMin = new Point3d(minX, Math.Min(cornerY, corner.Y) - marginY, 0);

                corner = vm.BottomLeftCorner;
                cornerX = corner.X;
                corner = vm.TopRightCorner;
                double maxX = Math.Max(cornerX, corner.X) + marginX;
                corner = vm.BottomLeftCorner;
                cornerY = corner.Y;
                corner = vm.TopRightCorner;
                Point3d frameMax = new Point3d(maxX, Math.Max(cornerY, corner.Y) + marginY, 0);

                Polyline border = EngineGeometryBuilder.CreateRectanglePolyline(frameMin, frameMax);
                border.Layer = frameLayer;
                // The border width scales with TickLength, while the inner frame keeps zero width.
                border.ConstantWidth = vm.TickLength * 0.1;
                btr.AppendEntity(border);
                tr.AddNewlyCreatedDBObject(border, true);
            }
        }
    }
}
