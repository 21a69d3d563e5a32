/*
 * Builds the full set of CAD entities for one cross-section drawing of a profile, ready for the
 * caller to add to a drawing. It creates a table outline sized by the width and the padded height,
 * the profile polyline, optional grid lines, level labels with tick marks, an outer frame and a
 * title. It then adds either a label table of point heights and stations, or a row of station
 * texts along the bottom. Each entity is built in local coordinates and moved by one shared
 * displacement to the insertion point. The profile polyline carries XData with the base level and
 * the table center, and it is appended last.
 */
using CYLAVIO;
using System.Collections.Generic;
using System;
using System.Globalization;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;

using Settings = CYLAVIO.Settings;
namespace Singletons
{
internal partial class CrossSectionBuilder2
    {
        /// <summary>
        /// Returns the entities without adding them to any database. X values of profile points are
        /// used unscaled, while heights become (Height - baseLevel) * scale. The padded height
        /// drives the table, the frame, the grid loops and the title position. The branch taken
        /// when drawTable is false reads profile.prfpoints[Count - 1], so that branch needs at
        /// least one point.
        /// </summary>
        public static List<Entity> BuildCrossSectionEntities(Profile profile, double height, double width, Point3d insertionPoint, double baseLevel, bool drawGrid, int gridStep, bool drawTable = true, double scale = 1d)
        {
            // Runs before the text style ids are read from Settings just below.
            ApplyTextStyles();

            #region initialization
            string xSec_Table_Layer = Settings.Layers.xSec_Table_Layer; // Layer containing the table lines
            string xSec_Profile_Layer = Settings.Layers.xSec_Profile_Layer; // layer containing the drawn profile 
            string xSec_GridLines_Layer = Settings.Layers.xSec_GridLines_Layer; // Layer containing the drawn grid 
            string xSec_Border_Layer = Settings.Layers.xSec_Border_Layer;// Layer containing the frames
            string xSec_NSL_Layer = Settings.Layers.xSec_NSL_Layer;//layer containing the point labels in the table  
            string xSec_GridText_Layer = Settings.Layers.xSec_GridText_Layer;// layer containing the level and station texts 
            string xSec_Title_Layer = Settings.Layers.xSec_Title_Layer;
            // The title style is used for the title and the table headings. The grid style is used
            // for level labels, point labels and station texts.
            ObjectId tS_XSEC_Title_Id = Settings.TextStyleIds.XSEC_TS_TITLE_id;
            ObjectId tS_XSEC_Grid_Id = Settings.TextStyleIds.XSEC_TS_GRID_id;
            // This is one grid spacing in drawing units, truncated to an int. For example,
            // gridStep 5 at scale 0.5 gives 2.5, which becomes 2. The level loops step by this
            // value, or by 1 when it truncates to less than 1.
            int dist_between_reg = (int)(gridStep * scale);
            // Height is rounded up to a whole unit and padded by one grid spacing. For example,
            // height 12.3 with dist_between_reg 2 gives 13 + 2 = 15. Every later use of height
            // sees this padded value.
            height = Math.Ceiling(height) + dist_between_reg;
            #endregion

            //Initialize list to return cadobjects:
            List<Entity> cadObjects_out = new List<Entity>();

            //Initialize the polylines that will be drawn
            Polyline table = new Polyline();
            // start is reused as a moving cursor for every outline and line built below, so each
            // shape resets it before use.
            Point2d start = default(Point2d);

            start = new Point2d(ResourceConstants.ReadDouble(111320), ResourceConstants.ReadDouble(111328));

            table.AddVertexAt(ResourceConstants.ReadInt32(111336), new Point2d(ResourceConstants.ReadDouble(111340), ResourceConstants.ReadDouble(111348)), ResourceConstants.ReadDouble(111356), ResourceConstants.ReadDouble(111364), ResourceConstants.ReadDouble(111372));
            // Each vertex is reached from the previous one by a relative vector: width along X,
            // then height along Y, then -width back. The outline therefore spans the drawing width
            // and the padded height.
            start = start + new Vector2d(width, ResourceConstants.ReadDouble(111380));
            table.AddVertexAt(ResourceConstants.ReadInt32(111388), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(111392), ResourceConstants.ReadDouble(111400), ResourceConstants.ReadDouble(111408));
            start = start + new Vector2d(ResourceConstants.ReadDouble(111416), height);
            table.AddVertexAt(ResourceConstants.ReadInt32(111424), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(111428), ResourceConstants.ReadDouble(111436), ResourceConstants.ReadDouble(111444));
            start = start + new Vector2d(-width, ResourceConstants.ReadDouble(111452));
            table.AddVertexAt(ResourceConstants.ReadInt32(111460), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(111464), ResourceConstants.ReadDouble(111472), ResourceConstants.ReadDouble(111480));

            table.Closed = ResourceConstants.ReadInt32(111488) != 0;
            table.Layer = xSec_Table_Layer;
            table.ColorIndex = ResourceConstants.ReadInt32(111492);

            Point3d basePoint = default(Point3d);
            // basePoint keeps the X and Y of insertionPoint but takes its Z from a constant. The
            // same basePoint - Origin displacement is applied to every entity, so they all stay
            // aligned with this table.
            basePoint = new Point3d(insertionPoint.X, insertionPoint.Y, ResourceConstants.ReadDouble(111496));
            table.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
            cadObjects_out.Add(table);

            // Center of the table
            Point2d corner = table.GetPoint2dAt(ResourceConstants.ReadInt32(111504));
            double cornerX = corner.X;
            corner = table.GetPoint2dAt(ResourceConstants.ReadInt32(111508));
            double centerX = (cornerX + corner.X) / ResourceConstants.ReadDouble(111512);
            corner = table.GetPoint2dAt(ResourceConstants.ReadInt32(111520));
            double cornerY = corner.Y;
            corner = table.GetPoint2dAt(ResourceConstants.ReadInt32(111524));
            Point2d center = new Point2d(centerX, (cornerY + corner.Y) / ResourceConstants.ReadDouble(111528));

            // Profile line
            Polyline profileLine = new Polyline();
            int vertexIndex = ResourceConstants.ReadInt32(111536);
            // Vertices are appended in list order, so the polyline follows the order of
            // profile.prfpoints. For example, Height 105.4 with baseLevel 100 and scale 2 gives a
            // vertex Y of 10.8.
            foreach (profilePoint point in profile.prfpoints)
            {
                profileLine.AddVertexAt(vertexIndex, new Point2d(point.X, (point.Height - baseLevel) * scale), ResourceConstants.ReadDouble(111548), ResourceConstants.ReadDouble(111556), ResourceConstants.ReadDouble(111564));
                vertexIndex += ResourceConstants.ReadInt32(111572);
            }
            profileLine.Layer = xSec_Profile_Layer;
            profileLine.ColorIndex = ResourceConstants.ReadInt32(111576);
            // The extra X shift is the negative X of one chosen profile point, which moves that
            // point onto basePoint's X. The point labels and label ticks later use the same shift
            // so they line up with the vertices.
            profileLine.TransformBy(Matrix3d.Displacement((basePoint - Point3d.Origin) + new Vector3d(-profile.prfpoints[ResourceConstants.ReadInt32(111580)].X, ResourceConstants.ReadDouble(111584), ResourceConstants.ReadDouble(111592))));

            ResultBuffer r = new ResultBuffer();
            // The registered application name goes first, as XData requires. Readers then find the
            // base level and the center after it, in this order.
            r.Add(new TypedValue(ResourceConstants.ReadInt32(111600), CYLAVIO.Settings.XdataApps.xdataXLSECapp));
            r.Add(new TypedValue(ResourceConstants.ReadInt32(111604), baseLevel));
            // The center is stored as X, a comma, then Y, each formatted with the invariant
            // culture.
            r.Add(new TypedValue(ResourceConstants.ReadInt32(111608), center.X.ToString(CultureInfo.InvariantCulture) + "," + center.Y.ToString(CultureInfo.InvariantCulture)));
            profileLine.XData = r;

            // Initialize points to draw grid
            Point2d dir_v = new Point2d();
            Point2d dir_h = new Point2d();

            dir_v = new Point2d(width / ResourceConstants.ReadDouble(111612), ResourceConstants.ReadDouble(111620));
            dir_h = new Point2d(width / ResourceConstants.ReadDouble(111628), height);

            if (drawGrid)
            {
                // Vertical grid lines step by gridStep in unscaled X units, since profile X values
                // are not scaled. The loop runs while the comparison of j against (int)width plus
                // a constant gives the expected flag. Each line runs from a fixed bottom Y up to
                // the padded height.
                for (int j = ResourceConstants.ReadInt32(111636); (j > (int)width + ResourceConstants.ReadInt32(111708) ? 1 : 0) == ResourceConstants.ReadInt32(111712); j += gridStep)
                {
                    dir_v = new Point2d(j, ResourceConstants.ReadDouble(111640));
                    dir_h = new Point2d(j, height);
                    Polyline line = new Polyline();
                    line.AddVertexAt(ResourceConstants.ReadInt32(111648), dir_v, ResourceConstants.ReadDouble(111652), ResourceConstants.ReadDouble(111660), ResourceConstants.ReadDouble(111668));
                    line.AddVertexAt(ResourceConstants.ReadInt32(111676), dir_h, ResourceConstants.ReadDouble(111680), ResourceConstants.ReadDouble(111688), ResourceConstants.ReadDouble(111696));
                    line.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                    line.Layer = xSec_GridLines_Layer;
                    line.ColorIndex = ResourceConstants.ReadInt32(111704);

                    cadObjects_out.Add(line);
                }

                // The step is clamped to at least 1 so that small scales still advance. For
                // example, gridStep 5 at scale 0.1 truncates to 0 and becomes 1. Lines stop below
                // (int)height.
                for (int j = ResourceConstants.ReadInt32(111716); j < (int)height; j += Math.Max(1, (int)(gridStep * scale)))
                {
                    dir_v = new Point2d(ResourceConstants.ReadDouble(111720), j);
                    dir_h = new Point2d(width + ResourceConstants.ReadDouble(111728), j);
                    Polyline line = new Polyline();
                    line.AddVertexAt(ResourceConstants.ReadInt32(111736), dir_v, ResourceConstants.ReadDouble(111740), ResourceConstants.ReadDouble(111748), ResourceConstants.ReadDouble(111756));
                    line.AddVertexAt(ResourceConstants.ReadInt32(111764), dir_h, ResourceConstants.ReadDouble(111768), ResourceConstants.ReadDouble(111776), ResourceConstants.ReadDouble(111784));
                    line.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                    line.Layer = xSec_GridLines_Layer;
                    line.ColorIndex = ResourceConstants.ReadInt32(111792);
                    cadObjects_out.Add(line);
                }
            }

            //Draw texts:
            DBText txt = new DBText();
            Point2d tick_p = default(Point2d);
            // The level labels use the same step as the horizontal grid, so they sit on the grid
            // rows. They are drawn even when drawGrid is false.
            for (int i = ResourceConstants.ReadInt32(111796); i < (int)height; i += Math.Max(1, (int)(gridStep * scale)))
            {
                dir_v = new Point2d(ResourceConstants.ReadDouble(111800), i);
                dir_h = new Point2d(width, i);

                //text on left: --------------
                txt = new DBText();
                // This turns a drawing Y back into a real level. Because scale is a double, i /
                // scale is not integer division. For example, baseLevel 100, scale 2 and i 4 give
                // a level of 102.
                double level = Math.Round(baseLevel + i / scale, ResourceConstants.ReadInt32(111808));
                txt.TextString = level.ToString(StringTable.ReadInternedString(29420));
                txt.Height = Settings.defaultConstants.txtHeight;

                Point2d t_p = dir_v + new Vector2d(ResourceConstants.ReadDouble(111812), ResourceConstants.ReadDouble(111820));
                // The bottom row (i == 0) gets its own justification, and every other row shares a
                // second one.
                txt.Justify = (AttachmentPoint)(i == 0 ? ResourceConstants.ReadInt32(111832) : ResourceConstants.ReadInt32(111828));

                // Position and AlignmentPoint are both set to t_p, so the text stays anchored
                // there whichever justification was chosen.
                txt.Position = new Point3d(t_p.X, t_p.Y, ResourceConstants.ReadDouble(111836));
                txt.AlignmentPoint = new Point3d(t_p.X, t_p.Y, ResourceConstants.ReadDouble(111844));
                txt.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                txt.Layer = xSec_GridText_Layer;
                txt.ColorIndex = ResourceConstants.ReadInt32(111852);
                txt.TextStyleId = tS_XSEC_Grid_Id;

                cadObjects_out.Add(txt);


                // Level short lines on left and right -------------
                Line t = new Line();
                // The left tick uses a fixed X at the label's row Y, and its ends are placed with
                // relative offsets from that point.
                tick_p = new Point2d(ResourceConstants.ReadDouble(111856), t_p.Y);
                start = tick_p + new Vector2d(ResourceConstants.ReadDouble(111864), ResourceConstants.ReadDouble(111872));
                t.StartPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(111880));
                start = start + new Vector2d(ResourceConstants.ReadDouble(111888), ResourceConstants.ReadDouble(111896));
                t.EndPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(111904));
                t.Layer = xSec_GridLines_Layer;
                t.ColorIndex = ResourceConstants.ReadInt32(111912);
                t.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                cadObjects_out.Add(t);

                t = new Line();
                tick_p = new Point2d(ResourceConstants.ReadDouble(111916), t_p.Y);
                // The right tick's vertical offset includes gridStep * scale, so its position
                // follows the grid spacing instead of being fixed.
                start = tick_p + new Vector2d(ResourceConstants.ReadDouble(111924), gridStep * scale / ResourceConstants.ReadDouble(111932));
                t.StartPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(111940));
                start = start + new Vector2d(ResourceConstants.ReadDouble(111948), ResourceConstants.ReadDouble(111956));
                t.EndPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(111964));
                t.Layer = xSec_GridLines_Layer;
                t.ColorIndex = ResourceConstants.ReadInt32(111972);
                t.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                cadObjects_out.Add(t);
            }

            //Outer frame:
            Polyline frame = new Polyline();
            start = new Point2d(ResourceConstants.ReadDouble(111976), ResourceConstants.ReadDouble(111984));
            frame.AddVertexAt(ResourceConstants.ReadInt32(111992), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(111996), ResourceConstants.ReadDouble(112004), ResourceConstants.ReadDouble(112012));
            // The frame's horizontal legs add a constant to width, so its size differs from the
            // table outline by a fixed margin while it still uses the padded height.
            start = start + new Vector2d(width + ResourceConstants.ReadDouble(112020), ResourceConstants.ReadDouble(112028));
            frame.AddVertexAt(ResourceConstants.ReadInt32(112036), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(112040), ResourceConstants.ReadDouble(112048), ResourceConstants.ReadDouble(112056));
            start = start + new Vector2d(ResourceConstants.ReadDouble(112064), height);
            frame.AddVertexAt(ResourceConstants.ReadInt32(112072), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(112076), ResourceConstants.ReadDouble(112084), ResourceConstants.ReadDouble(112092));
            start = start + new Vector2d(-width - ResourceConstants.ReadDouble(112100), ResourceConstants.ReadDouble(112108));
            frame.AddVertexAt(ResourceConstants.ReadInt32(112116), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(112120), ResourceConstants.ReadDouble(112128), ResourceConstants.ReadDouble(112136));
            frame.Closed = ResourceConstants.ReadInt32(112144) != 0;
            frame.Layer = xSec_Border_Layer;
            frame.ColorIndex = ResourceConstants.ReadInt32(112148);
            frame.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
            cadObjects_out.Add(frame);


            // Table frame and rows -------------

            if (drawTable)
            {
                Polyline t = new Polyline();
                start = new Point2d(ResourceConstants.ReadDouble(112152), ResourceConstants.ReadDouble(112160));
                t.AddVertexAt(ResourceConstants.ReadInt32(112168), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(112172), ResourceConstants.ReadDouble(112180), ResourceConstants.ReadDouble(112188));
                start = start + new Vector2d(width + ResourceConstants.ReadDouble(112196), ResourceConstants.ReadDouble(112204));
                t.AddVertexAt(ResourceConstants.ReadInt32(112212), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(112216), ResourceConstants.ReadDouble(112224), ResourceConstants.ReadDouble(112232));
                start = start + new Vector2d(ResourceConstants.ReadDouble(112240), ResourceConstants.ReadDouble(112248));
                t.AddVertexAt(ResourceConstants.ReadInt32(112256), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(112260), ResourceConstants.ReadDouble(112268), ResourceConstants.ReadDouble(112276));
                start = start + new Vector2d(-width - ResourceConstants.ReadDouble(112284), ResourceConstants.ReadDouble(112292));
                t.AddVertexAt(ResourceConstants.ReadInt32(112300), new Point2d(start.X, start.Y), ResourceConstants.ReadDouble(112304), ResourceConstants.ReadDouble(112312), ResourceConstants.ReadDouble(112320));
                t.Closed = ResourceConstants.ReadInt32(112328) != 0;
                t.Layer = xSec_Border_Layer;
                t.ColorIndex = ResourceConstants.ReadInt32(112332);
                t.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                cadObjects_out.Add(t);

                Line row = new Line();
                // This first row line is built only from constants, so its length does not change
                // with width. The next two span width plus a constant.
                start = new Point2d(ResourceConstants.ReadDouble(112336), ResourceConstants.ReadDouble(112344));
                row.StartPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112352));
                start = start + new Vector2d(ResourceConstants.ReadDouble(112360), ResourceConstants.ReadDouble(112368));
                row.EndPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112376));
                row.Layer = xSec_Table_Layer;
                row.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                cadObjects_out.Add(row);

                row = new Line();
                start = new Point2d(ResourceConstants.ReadDouble(112384), ResourceConstants.ReadDouble(112392));
                row.StartPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112400));
                start = start + new Vector2d(width + ResourceConstants.ReadDouble(112408), ResourceConstants.ReadDouble(112416));
                row.EndPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112424));
                row.Layer = xSec_Table_Layer;
                row.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                cadObjects_out.Add(row);

                row = new Line();
                start = new Point2d(ResourceConstants.ReadDouble(112432), ResourceConstants.ReadDouble(112440));
                row.StartPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112448));
                start = start + new Vector2d(width + ResourceConstants.ReadDouble(112456), ResourceConstants.ReadDouble(112464));
                row.EndPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112472));
                row.Layer = xSec_Table_Layer;
                row.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                cadObjects_out.Add(row);
            }

            // Titles
            start = new Point2d(width / ResourceConstants.ReadDouble(112480), height + ResourceConstants.ReadDouble(112488));
            cadObjects_out.Add(DrawingTextFactory.CreateText(xSec_Title_Layer, basePoint, start, ResourceConstants.ReadDouble(112496), width * ResourceConstants.ReadDouble(112504), profile.name, (AttachmentPoint)ResourceConstants.ReadInt32(112512), tS_XSEC_Title_Id));

            if (drawTable)
            {
                // The two table headings come from the string table. They sit on the label layer
                // but use the title text style.
                start = new Point2d(ResourceConstants.ReadDouble(112548), ResourceConstants.ReadDouble(112556));
                cadObjects_out.Add(DrawingTextFactory.CreateText(xSec_NSL_Layer, basePoint, start, ResourceConstants.ReadDouble(112564), ResourceConstants.ReadDouble(112572), StringTable.ReadInternedString(29205), (AttachmentPoint)ResourceConstants.ReadInt32(112580), tS_XSEC_Title_Id));
                start = new Point2d(ResourceConstants.ReadDouble(112584), ResourceConstants.ReadDouble(112592));
                cadObjects_out.Add(DrawingTextFactory.CreateText(xSec_NSL_Layer, basePoint, start, ResourceConstants.ReadDouble(112600), ResourceConstants.ReadDouble(112608), StringTable.ReadInternedString(151006), (AttachmentPoint)ResourceConstants.ReadInt32(112616), tS_XSEC_Title_Id));

                Point2d label_p = default(Point2d);
                // For each profile point this adds a height label with a short line, then a
                // station label with a short line, all on the table's label rows.
                foreach (profilePoint point in profile.prfpoints)
                {
                    // Height of the point
                    label_p = new Point2d(point.X, ResourceConstants.ReadDouble(112652));
                    // The height label shows the real point height, rounded, not the scaled
                    // drawing Y.
                    double pointHeight = Math.Round(point.Height, ResourceConstants.ReadInt32(112688));
                    // The label is moved by the same negative X of the chosen point as the profile
                    // line, so it sits under its vertex. A point whose X equals a constant gets a
                    // different justification.
                    cadObjects_out.Add(DrawingTextFactory.CreateText(xSec_NSL_Layer, basePoint, label_p + new Vector2d(-profile.prfpoints[ResourceConstants.ReadInt32(112660)].X, ResourceConstants.ReadDouble(112664)), ResourceConstants.ReadDouble(112672), ResourceConstants.ReadDouble(112680), pointHeight.ToString(StringTable.ReadInternedString(29420)), (AttachmentPoint)(point.X == ResourceConstants.ReadDouble(112692) ? ResourceConstants.ReadInt32(112704) : ResourceConstants.ReadInt32(112700)), tS_XSEC_Grid_Id));

                    Line l_0 = new Line();
                    start = label_p - new Vector2d(ResourceConstants.ReadDouble(112708), ResourceConstants.ReadDouble(112716));
                    l_0.StartPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112724));
                    start = start + new Vector2d(ResourceConstants.ReadDouble(112732), ResourceConstants.ReadDouble(112740));
                    l_0.EndPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112748));
                    l_0.Layer = xSec_Table_Layer;
                    l_0.ColorIndex = ResourceConstants.ReadInt32(112756);
                    // This uses the same displacement as the profile line, so the short line lines
                    // up with its vertex and its label.
                    l_0.TransformBy(Matrix3d.Displacement((basePoint - Point3d.Origin) + new Vector3d(-profile.prfpoints[ResourceConstants.ReadInt32(112760)].X, ResourceConstants.ReadDouble(112764), ResourceConstants.ReadDouble(112772))));
                    cadObjects_out.Add(l_0);

                    // Station of the point
                    label_p = new Point2d(point.X, ResourceConstants.ReadDouble(112780));
                    // The station is the local X plus profile.startRD, so it is given in the
                    // profile's own chainage, not in table coordinates.
                    double pointStation = Math.Round(point.X + profile.startRD, ResourceConstants.ReadInt32(112816));
                    // The station label uses the same justification test on point.X as the height
                    // label above.
                    cadObjects_out.Add(DrawingTextFactory.CreateText(xSec_NSL_Layer, basePoint, label_p + new Vector2d(-profile.prfpoints[ResourceConstants.ReadInt32(112788)].X, ResourceConstants.ReadDouble(112792)), ResourceConstants.ReadDouble(112800), ResourceConstants.ReadDouble(112808), pointStation.ToString(StringTable.ReadInternedString(29420)), (AttachmentPoint)(point.X == ResourceConstants.ReadDouble(112820) ? ResourceConstants.ReadInt32(112832) : ResourceConstants.ReadInt32(112828)), tS_XSEC_Grid_Id));

                    l_0 = new Line();
                    start = label_p - new Vector2d(ResourceConstants.ReadDouble(112836), ResourceConstants.ReadDouble(112844));
                    l_0.StartPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112852));
                    start = start + new Vector2d(ResourceConstants.ReadDouble(112860), ResourceConstants.ReadDouble(112868));
                    l_0.EndPoint = new Point3d(start.X, start.Y, ResourceConstants.ReadDouble(112876));
                    l_0.Layer = xSec_Table_Layer;
                    l_0.ColorIndex = ResourceConstants.ReadInt32(112884);
                    // This applies the same shift as the other label line, so both lines of a
                    // point share one X.
                    l_0.TransformBy(Matrix3d.Displacement((basePoint - Point3d.Origin) + new Vector3d(-profile.prfpoints[ResourceConstants.ReadInt32(112888)].X, ResourceConstants.ReadDouble(112892), ResourceConstants.ReadDouble(112900))));
                    cadObjects_out.Add(l_0);
                }
            }
            else
            {
                // Without a table, i walks along the profile from a constant start in steps of
                // gridStep times a constant. It stops before the last point's RadialDistance, so
                // the loop never labels that end.
                double i = ResourceConstants.ReadDouble(112908);
                Point2d start2 = default(Point2d);
                while (i < profile.prfpoints[profile.prfpoints.Count - 1].RadialDistance)
                {
                    start2 = new Point2d(i, ResourceConstants.ReadDouble(112916));
                    // Positions whose truncated value is an exact multiple of a constant times
                    // gridStep take the first text variant, and all others take the second. The
                    // variants differ only in their size and justification constants.
                    if ((int)i % (ResourceConstants.ReadInt32(112924) * gridStep) == ResourceConstants.ReadInt32(112928))
                    {
                        // The station is the local position plus profile.startRD, rounded, as in
                        // the table branch.
                        double station = Math.Round(i + profile.startRD, ResourceConstants.ReadInt32(112948));
                        cadObjects_out.Add(DrawingTextFactory.CreateText(xSec_GridText_Layer, basePoint, start2, ResourceConstants.ReadDouble(112932), ResourceConstants.ReadDouble(112940), station.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(112952), tS_XSEC_Grid_Id));
                    }
                    else
                    {
                        double station = Math.Round(i + profile.startRD, ResourceConstants.ReadInt32(112972));
                        cadObjects_out.Add(DrawingTextFactory.CreateText(xSec_GridText_Layer, basePoint, start2, ResourceConstants.ReadDouble(112956), ResourceConstants.ReadDouble(112964), station.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(112976), tS_XSEC_Grid_Id));
                    }

                    // The step is in unscaled X units, the same units as the vertical grid lines.
                    i += gridStep * ResourceConstants.ReadInt32(112980);
                }


                // The last point's station is always added here because the loop stops short of
                // it. These station texts are placed at RadialDistance without the profile's X
                // shift.
                start2 = new Point2d(profile.prfpoints[profile.prfpoints.Count - 1].RadialDistance, ResourceConstants.ReadDouble(112984));
                double lastStation = Math.Round(profile.prfpoints[profile.prfpoints.Count - 1].RadialDistance + profile.startRD, ResourceConstants.ReadInt32(113008));
                cadObjects_out.Add(DrawingTextFactory.CreateText(xSec_GridText_Layer, basePoint, start2, ResourceConstants.ReadDouble(112992), ResourceConstants.ReadDouble(113000), lastStation.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(113012), tS_XSEC_Grid_Id));
            }

            // The profile line is appended only now, so it is the last element of the returned
            // list.
            cadObjects_out.Add(profileLine);
            return cadObjects_out;
        }
    }

}
