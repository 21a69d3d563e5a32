/*
 * Builds, from one Profile, every drawing entity of one cross-section sheet and returns them as a
 * list. The list holds a table border, optional vertical and horizontal grid lines, level labels
 * with ticks, two frame polylines, a title, and then either per-pair level and chainage labels or
 * evenly spaced chainage labels, with the profile polyline last. Each entity is first built in
 * sheet-local coordinates and then moved by the displacement from the origin to base_pt, which
 * takes start_pt's X and Y. The profile and the label-pair entities are also shifted left by one
 * profile point's distance, so they line up with each other. Heights are multiplied by scale and
 * horizontal distances are not, so vertical steps use length * scale and horizontal steps use
 * length alone.
 */
using System.Collections.Generic;
using CYLAVIO.Models.Topography;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class CrossSectionBuilder2
    {
        /// <summary>
        /// Entities come back in build order and are only gathered into the returned list.
        /// Mid_level is the level that maps to local y = 0, because each profile height becomes
        /// (height - Mid_level) * scale and each level label reads Mid_level + yp / scale. length
        /// is the grid step, and inc_lbls chooses between the two labelling schemes further down.
        /// </summary>
        public static List<Entity> BuildCrossSection(Profile prof, double sheet_y, double sheet_x, Point3d start_pt, double Mid_level, bool Include_Grid, int length,
             bool inc_lbls = true, double scale = 1.0)
        {
            // This call comes first, before the text style ids are read from
            // CYLAVIO.Settings.TextStyleIds below. Keep that order if the setup code is moved.
            ApplyTextStyles();

            // Each layer name is read once from settings and reused, so all entities of one kind
            // share one layer for the whole sheet.
            string Table_Layer = CYLAVIO.Settings.Layers.xSec_Table_Layer;
            string Profile_Layer = CYLAVIO.Settings.Layers.xSec_Profile_Layer;
            string GridLines_Layer = CYLAVIO.Settings.Layers.xSec_GridLines_Layer;
            string Border_Layer = CYLAVIO.Settings.Layers.xSec_Border_Layer;
            string NSL_Layer = CYLAVIO.Settings.Layers.xSec_NSL_Layer;
            string GridText_Layer = CYLAVIO.Settings.Layers.xSec_GridText_Layer;
            string Title_Layer = CYLAVIO.Settings.Layers.xSec_Title_Layer;

            // The title style is used for the title and the two fixed NSL texts. The grid style is
            // used for level labels, label-pair texts and chainage labels.
            ObjectId xsectable_titleS_id = CYLAVIO.Settings.TextStyleIds.XSEC_TS_TITLE_id;
            ObjectId xsectable_grid_id = CYLAVIO.Settings.TextStyleIds.XSEC_TS_GRID_id;

            // v_legnth is one scaled grid step, truncated toward zero. For example, length 5 and
            // scale 2.5 give 12. Then sheet_y is rounded up and raised by that step, so a passed
            // 47.3 becomes 48 + 12 = 60. The border height, both frames, the grid and label loop
            // limits and the title position all use this enlarged value. The caller's variable is
            // not changed.
            int v_legnth = (int)(length * scale);
            sheet_y = System.Math.Ceiling(sheet_y) + v_legnth;


            List<Entity> returnlist = new List<Entity>();

            // first draw the border
            Polyline p_bdr = new Polyline();
            // The border is traced by walking bp. Its first vertex and bp's start are set from
            // values read through ResourceConstants. Each later step adds sheet_x, sheet_y or
            // -sheet_x on one axis and a value read through ResourceConstants on the other. Vertex
            // indices and bulge or width arguments also come from ResourceConstants.
            Point2d bp = new Point2d(0, 0);
            Point2dAssigner.InitPoint(ref bp, ResourceConstants.ReadDouble(109632), ResourceConstants.ReadDouble(109640));
            PolylineVertexAtIndexAdder.AddVertex(p_bdr, ResourceConstants.ReadInt32(109648), new Point2d(ResourceConstants.ReadDouble(109652), ResourceConstants.ReadDouble(109660)), ResourceConstants.ReadDouble(109668), ResourceConstants.ReadDouble(109676), ResourceConstants.ReadDouble(109684));
            bp = Point2dVectorAdder.Offset(bp, new Vector2d(sheet_x, ResourceConstants.ReadDouble(109692)));
            PolylineVertexAtIndexAdder.AddVertex(p_bdr, ResourceConstants.ReadInt32(109700), new Point2d(Point2dCoordinateReader.GetX(ref bp), Point2dXYAccessor.GetY(ref bp)), ResourceConstants.ReadDouble(109704), ResourceConstants.ReadDouble(109712), ResourceConstants.ReadDouble(109720));
            bp = Point2dVectorAdder.Offset(bp, new Vector2d(ResourceConstants.ReadDouble(109728), sheet_y));
            PolylineVertexAtIndexAdder.AddVertex(p_bdr, ResourceConstants.ReadInt32(109736), new Point2d(Point2dCoordinateReader.GetX(ref bp), Point2dXYAccessor.GetY(ref bp)), ResourceConstants.ReadDouble(109740), ResourceConstants.ReadDouble(109748), ResourceConstants.ReadDouble(109756));
            bp = Point2dVectorAdder.Offset(bp, new Vector2d(-sheet_x, ResourceConstants.ReadDouble(109764)));
            PolylineVertexAtIndexAdder.AddVertex(p_bdr, ResourceConstants.ReadInt32(109772), new Point2d(Point2dCoordinateReader.GetX(ref bp), Point2dXYAccessor.GetY(ref bp)), ResourceConstants.ReadDouble(109776), ResourceConstants.ReadDouble(109784), ResourceConstants.ReadDouble(109792));

            // The polyline is closed only when the value read is non-zero. Otherwise the side
            // between the last and first vertex is not drawn.
            PolylineClosureLinetypeSetter.SetClosed(p_bdr, ResourceConstants.ReadInt32(109800) != 0);

            EntityLayerSetter.SetLayer(p_bdr, Table_Layer);
            EntityColorIndexSetter.SetColorIndex(p_bdr, ResourceConstants.ReadInt32(109804));
            // base_pt keeps start_pt's X and Y but takes its Z from a value read through
            // ResourceConstants, so start_pt's own Z is dropped. Every TransformBy below uses
            // base_pt minus the origin, which is a pure displacement with no rotation or scaling.
            Point3d base_pt = new Point3d();
            Point3dAssigner.InitPoint(ref base_pt, Point3dPlanarCoordinateReader.GetX(ref start_pt), Point3dYReader.GetY(ref start_pt), ResourceConstants.ReadDouble(109808));
            // The displacement is applied only after all vertices are added, so the vertices stay
            // sheet-local until this point.
            EntityMatrixTransformer.TransformBy(p_bdr, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
            returnlist.Add(p_bdr);

            Point2d p_loc = new Point2d();
            // p_loc is read from the border after its displacement, so the coordinates stored in
            // the XData below include base_pt and are not sheet-local. Each coordinate adds the X
            // values, or the Y values, of two border vertices and divides the sum by a value read
            // through ResourceConstants.
            Point2d e1 = PolylinePoint2dAtIndexGetter.GetPoint2dAt(p_bdr, ResourceConstants.ReadInt32(109816));
            double p_x = Point2dCoordinateReader.GetX(ref e1);
            e1 = PolylinePoint2dAtIndexGetter.GetPoint2dAt(p_bdr, ResourceConstants.ReadInt32(109820));
            double p_xe = (p_x + Point2dCoordinateReader.GetX(ref e1)) / ResourceConstants.ReadDouble(109824);
            e1 = PolylinePoint2dAtIndexGetter.GetPoint2dAt(p_bdr, ResourceConstants.ReadInt32(109832));
            double p_y = Point2dXYAccessor.GetY(ref e1);
            e1 = PolylinePoint2dAtIndexGetter.GetPoint2dAt(p_bdr, ResourceConstants.ReadInt32(109836));
            Point2dAssigner.InitPoint(ref p_loc, p_xe, (p_y + Point2dXYAccessor.GetY(ref e1)) / ResourceConstants.ReadDouble(109840));
            Polyline p_prof = new Polyline();

            // j is the vertex index. It starts and steps by values read through ResourceConstants,
            // so vertices are inserted in the order of prof.prfpoints.
            int j = ResourceConstants.ReadInt32(109848);
            foreach (profilePoint prfpt in prof.prfpoints)
            {
                // Only the height is scaled. For example, a point at distance 12.5 and height
                // 103.2, with Mid_level 100 and scale 2, becomes the local vertex (12.5, 6.4).
                PolylineVertexAtIndexAdder.AddVertex(p_prof, j, new Point2d(ProfilePointDistanceReader.GetX(prfpt), (ProfilePointHeightReader.GetHeight(prfpt) - Mid_level) * scale),
                              ResourceConstants.ReadDouble(109860), ResourceConstants.ReadDouble(109868), ResourceConstants.ReadDouble(109876));
                j += ResourceConstants.ReadInt32(109884);
            }
            EntityLayerSetter.SetLayer(p_prof, Profile_Layer);
            EntityColorIndexSetter.SetColorIndex(p_prof, ResourceConstants.ReadInt32(109888));
            // The X part of the added vector is minus the distance of the profile point at the
            // index read through ResourceConstants, so that point lands at base_pt's X. For
            // example, if that point is at distance 40, a vertex at distance 52 ends up 12 units
            // right of base_pt. The label-pair texts and ticks below apply the same shift so they
            // stay aligned with the profile.
            EntityMatrixTransformer.TransformBy(p_prof, DisplacementMatrixFactory.Displacement(VectorSumCalculator.Add(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin()), new Vector3d(-ProfilePointDistanceReader.GetX(ProfilePointListIndexer.ItemAt(prof.prfpoints, ResourceConstants.ReadInt32(109892))), ResourceConstants.ReadDouble(109896), ResourceConstants.ReadDouble(109904)))));
            // The XData holds the app name from settings, Mid_level, and p_loc as "x", separator,
            // "y" text, with type codes read through ResourceConstants. This way the profile
            // polyline carries the level it was drawn against and the border location.
            ResultBuffer rb = new ResultBuffer();
            ResultBufferValueAdder.Add(rb, new TypedValue(ResourceConstants.ReadInt32(109912), CYLAVIO.Settings.XdataApps.xdataXLSECapp));
            ResultBufferValueAdder.Add(rb, new TypedValue(ResourceConstants.ReadInt32(109916), Mid_level));
            int loc_code = ResourceConstants.ReadInt32(109920);
            double bf = Point2dCoordinateReader.GetX(ref p_loc);
            string loc_x = DoubleBoxer.ToText(ref bf);
            string loc_sep = StringTable.ReadInternedString(29358);
            bf = Point2dXYAccessor.GetY(ref p_loc);
            ResultBufferValueAdder.Add(rb, new TypedValue(loc_code, string.Concat(loc_x, loc_sep, DoubleBoxer.ToText(ref bf))));
            DbObjectXDataSetter.SetXData(p_prof, rb);

            Point2d st_ch_pt = Point2dOriginFactory.NewPoint();
            Point2d e_ch_pt = Point2dOriginFactory.NewPoint();
            // Both points get starting values here. The grid and level-label loops below reassign
            // both before each use.
            Point2dAssigner.InitPoint(ref st_ch_pt, sheet_x / ResourceConstants.ReadDouble(109924), ResourceConstants.ReadDouble(109932));
            Point2dAssigner.InitPoint(ref e_ch_pt, sheet_x / ResourceConstants.ReadDouble(109940), sheet_y);

            int yp;
            Polyline p_pl;
            if (Include_Grid)
            {
                // Vertical grid lines step by the unscaled length because horizontal distances are
                // never scaled. The loop compares yp with (int)sheet_x plus a value read through
                // ResourceConstants, turns the result into 1 or 0, and continues while that equals
                // another value read through ResourceConstants. Each line stands at x = yp and
                // runs from a fixed y up to the enlarged sheet_y.
                for (yp = ResourceConstants.ReadInt32(109948);
                     (yp > (int)sheet_x + ResourceConstants.ReadInt32(110020) ? 1 : 0) == ResourceConstants.ReadInt32(110024);
                     yp += length)
                {
                    Point2dAssigner.InitPoint(ref st_ch_pt, yp, ResourceConstants.ReadDouble(109952));
                    Point2dAssigner.InitPoint(ref e_ch_pt, yp, sheet_y);
                    p_pl = new Polyline();
                    PolylineVertexAtIndexAdder.AddVertex(p_pl, ResourceConstants.ReadInt32(109960), st_ch_pt, ResourceConstants.ReadDouble(109964), ResourceConstants.ReadDouble(109972), ResourceConstants.ReadDouble(109980));
                    PolylineVertexAtIndexAdder.AddVertex(p_pl, ResourceConstants.ReadInt32(109988), e_ch_pt, ResourceConstants.ReadDouble(109992), ResourceConstants.ReadDouble(110000), ResourceConstants.ReadDouble(110008));
                    EntityMatrixTransformer.TransformBy(p_pl, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                    EntityLayerSetter.SetLayer(p_pl, GridLines_Layer);
                    EntityColorIndexSetter.SetColorIndex(p_pl, ResourceConstants.ReadInt32(110016));
                    returnlist.Add(p_pl);
                }

                // The step is (int)(length * scale), held at no less than 1 so the loop always
                // advances. The level-label loop below steps the same way.
                for (yp = ResourceConstants.ReadInt32(110028);
                     yp < (int)sheet_y;
                     yp += System.Math.Max(1, (int)(length * scale)))
                {
                    // Each horizontal line spans from an X read through ResourceConstants to
                    // sheet_x plus a value read through ResourceConstants, at height yp. The step
                    // is scaled because profile heights were multiplied by scale.
                    Point2dAssigner.InitPoint(ref st_ch_pt, ResourceConstants.ReadDouble(110032), yp);
                    Point2dAssigner.InitPoint(ref e_ch_pt, sheet_x + ResourceConstants.ReadDouble(110040), yp);
                    p_pl = new Polyline();
                    PolylineVertexAtIndexAdder.AddVertex(p_pl, ResourceConstants.ReadInt32(110048), st_ch_pt, ResourceConstants.ReadDouble(110052), ResourceConstants.ReadDouble(110060), ResourceConstants.ReadDouble(110068));
                    PolylineVertexAtIndexAdder.AddVertex(p_pl, ResourceConstants.ReadInt32(110076), e_ch_pt, ResourceConstants.ReadDouble(110080), ResourceConstants.ReadDouble(110088), ResourceConstants.ReadDouble(110096));
                    EntityMatrixTransformer.TransformBy(p_pl, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                    EntityLayerSetter.SetLayer(p_pl, GridLines_Layer);
                    EntityColorIndexSetter.SetColorIndex(p_pl, ResourceConstants.ReadInt32(110104));
                    returnlist.Add(p_pl);
                }
            }

            DBText tkt;
            Point2d p_t;
            Line p_tick;
            Point2d tick_base = new Point2d();
            // The level labels and their ticks step the same way as the horizontal grid lines.
            // Unlike those lines, they are drawn whether or not Include_Grid is set.
            for (yp = ResourceConstants.ReadInt32(110108); yp < (int)sheet_y; yp += System.Math.Max(1, (int)(length * scale)))
            {
                Point2dAssigner.InitPoint(ref st_ch_pt, ResourceConstants.ReadDouble(110112), yp);
                Point2dAssigner.InitPoint(ref e_ch_pt, sheet_x, yp);
                tkt = new DBText();
                DBText DBt = tkt;
                // The level is rebuilt from the scaled height yp by dividing out the scale. For
                // example, Mid_level 100, scale 2 and yp 12 give 106. yp is an int and scale a
                // double, so the division is done in floating point. The result is then rounded to
                // a digit count and formatted with a format string, both read elsewhere.
                bf = System.Math.Round(Mid_level + yp / scale, ResourceConstants.ReadInt32(110120));
                DbTextStringSetter.SetText(DBt, DoubleToTextFormatter.Format(ref bf, StringTable.ReadInternedString(29420)));
                DbTextHeightColorSetter.SetHeight(DBt, CYLAVIO.Settings.defaultConstants.txtHeight);
                p_t = Point2dVectorAdder.Offset(st_ch_pt, new Vector2d(ResourceConstants.ReadDouble(110124), ResourceConstants.ReadDouble(110132)));
                // A label at yp equal to zero gets a different AttachmentPoint from all the
                // others.
                DbTextJustifySetter.SetJustify(DBt, (AttachmentPoint)(yp == 0 ? ResourceConstants.ReadInt32(110144) : ResourceConstants.ReadInt32(110140)));
                // DBText places justified text by its alignment point, so both Position and
                // AlignmentPoint are set to the same local spot, p_t, before the shared
                // displacement is applied.
                DbTextPositionSetter.SetPosition(DBt, new Point3d(Point2dCoordinateReader.GetX(ref p_t), Point2dXYAccessor.GetY(ref p_t), ResourceConstants.ReadDouble(110148)));
                TextAlignmentPointSetter.SetAlignmentPoint(DBt, new Point3d(Point2dCoordinateReader.GetX(ref p_t), Point2dXYAccessor.GetY(ref p_t), ResourceConstants.ReadDouble(110156)));
                EntityMatrixTransformer.TransformBy(DBt, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                EntityLayerSetter.SetLayer(DBt, GridText_Layer);
                EntityColorIndexSetter.SetColorIndex(DBt, ResourceConstants.ReadInt32(110164));
                DbTextStyleIdSetter.SetTextStyle(DBt, xsectable_grid_id);
                returnlist.Add(DBt);

                // Each label gets two ticks at the label text's Y. This first tick runs between
                // two points offset from tick_base by values read through ResourceConstants.
                p_tick = new Line();
                Point2dAssigner.InitPoint(ref tick_base, ResourceConstants.ReadDouble(110168), Point2dXYAccessor.GetY(ref p_t));
                e1 = Point2dVectorAdder.Offset(tick_base, new Vector2d(ResourceConstants.ReadDouble(110176), ResourceConstants.ReadDouble(110184)));
                LineStartPointSetter.SetStartPoint(p_tick, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110192)));
                e1 = Point2dVectorAdder.Offset(e1, new Vector2d(ResourceConstants.ReadDouble(110200), ResourceConstants.ReadDouble(110208)));
                LineEndPointSetter.SetEndPoint(p_tick, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110216)));
                EntityLayerSetter.SetLayer(p_tick, GridLines_Layer);
                EntityColorIndexSetter.SetColorIndex(p_tick, ResourceConstants.ReadInt32(110224));
                EntityMatrixTransformer.TransformBy(p_tick, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                returnlist.Add(p_tick);

                p_tick = new Line();
                Point2dAssigner.InitPoint(ref tick_base, ResourceConstants.ReadDouble(110228), Point2dXYAccessor.GetY(ref p_t));
                // The second tick's start is offset vertically by length * scale divided by a
                // value read through ResourceConstants, so it grows with the scaled grid step. For
                // example, length 5 and scale 2 give 10 before that division.
                e1 = Point2dVectorAdder.Offset(tick_base, new Vector2d(ResourceConstants.ReadDouble(110236), length * scale / ResourceConstants.ReadDouble(110244)));
                LineStartPointSetter.SetStartPoint(p_tick, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110252)));
                e1 = Point2dVectorAdder.Offset(e1, new Vector2d(ResourceConstants.ReadDouble(110260), ResourceConstants.ReadDouble(110268)));
                LineEndPointSetter.SetEndPoint(p_tick, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110276)));
                EntityLayerSetter.SetLayer(p_tick, GridLines_Layer);
                EntityColorIndexSetter.SetColorIndex(p_tick, ResourceConstants.ReadInt32(110284));
                EntityMatrixTransformer.TransformBy(p_tick, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                returnlist.Add(p_tick);
            }

            // The outer frame is built like the border but spans sheet_x plus a value read through
            // ResourceConstants, and it goes on Border_Layer. It is closed only when its flag
            // value is non-zero.
            Polyline p_line2 = new Polyline();
            Point2dAssigner.InitPoint(ref e1, ResourceConstants.ReadDouble(110288), ResourceConstants.ReadDouble(110296));
            PolylineVertexAtIndexAdder.AddVertex(p_line2, ResourceConstants.ReadInt32(110304), new Point2d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1)), ResourceConstants.ReadDouble(110308), ResourceConstants.ReadDouble(110316), ResourceConstants.ReadDouble(110324));
            e1 = Point2dVectorAdder.Offset(e1, new Vector2d(sheet_x + ResourceConstants.ReadDouble(110332), ResourceConstants.ReadDouble(110340)));
            PolylineVertexAtIndexAdder.AddVertex(p_line2, ResourceConstants.ReadInt32(110348), new Point2d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1)), ResourceConstants.ReadDouble(110352), ResourceConstants.ReadDouble(110360), ResourceConstants.ReadDouble(110368));
            e1 = Point2dVectorAdder.Offset(e1, new Vector2d(ResourceConstants.ReadDouble(110376), sheet_y));
            PolylineVertexAtIndexAdder.AddVertex(p_line2, ResourceConstants.ReadInt32(110384), new Point2d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1)), ResourceConstants.ReadDouble(110388), ResourceConstants.ReadDouble(110396), ResourceConstants.ReadDouble(110404));
            e1 = Point2dVectorAdder.Offset(e1, new Vector2d(-sheet_x - ResourceConstants.ReadDouble(110412), ResourceConstants.ReadDouble(110420)));
            PolylineVertexAtIndexAdder.AddVertex(p_line2, ResourceConstants.ReadInt32(110428), new Point2d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1)), ResourceConstants.ReadDouble(110432), ResourceConstants.ReadDouble(110440), ResourceConstants.ReadDouble(110448));
            PolylineClosureLinetypeSetter.SetClosed(p_line2, ResourceConstants.ReadInt32(110456) != 0);
            EntityLayerSetter.SetLayer(p_line2, Border_Layer);
            EntityColorIndexSetter.SetColorIndex(p_line2, ResourceConstants.ReadInt32(110460));
            EntityMatrixTransformer.TransformBy(p_line2, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
            returnlist.Add(p_line2);

            // inc_lbls adds a second frame and three row lines here. The same flag decides below
            // between per-pair labels and evenly spaced chainage labels.
            if (inc_lbls)
            {
                Polyline p_line3 = new Polyline();

                Point2dAssigner.InitPoint(ref e1, ResourceConstants.ReadDouble(110464), ResourceConstants.ReadDouble(110472));
                PolylineVertexAtIndexAdder.AddVertex(p_line3, ResourceConstants.ReadInt32(110480),
                    new Point2d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1)),
                    ResourceConstants.ReadDouble(110484), ResourceConstants.ReadDouble(110492), ResourceConstants.ReadDouble(110500));

                e1 = Point2dVectorAdder.Offset(e1, new Vector2d(sheet_x + ResourceConstants.ReadDouble(110508), ResourceConstants.ReadDouble(110516)));
                PolylineVertexAtIndexAdder.AddVertex(p_line3, ResourceConstants.ReadInt32(110524),
                    new Point2d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1)),
                    ResourceConstants.ReadDouble(110528), ResourceConstants.ReadDouble(110536), ResourceConstants.ReadDouble(110544));
                e1 = Point2dVectorAdder.Offset(e1, new Vector2d(ResourceConstants.ReadDouble(110552), ResourceConstants.ReadDouble(110560)));
                PolylineVertexAtIndexAdder.AddVertex(p_line3, ResourceConstants.ReadInt32(110568),
                    new Point2d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1)),
                    ResourceConstants.ReadDouble(110572), ResourceConstants.ReadDouble(110580), ResourceConstants.ReadDouble(110588));
                e1 = Point2dVectorAdder.Offset(e1, new Vector2d(-sheet_x - ResourceConstants.ReadDouble(110596), ResourceConstants.ReadDouble(110604)));
                PolylineVertexAtIndexAdder.AddVertex(p_line3, ResourceConstants.ReadInt32(110612),
                    new Point2d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1)),
                    ResourceConstants.ReadDouble(110616), ResourceConstants.ReadDouble(110624), ResourceConstants.ReadDouble(110632));
                PolylineClosureLinetypeSetter.SetClosed(p_line3, ResourceConstants.ReadInt32(110640) != 0);
                EntityLayerSetter.SetLayer(p_line3, Border_Layer);
                EntityColorIndexSetter.SetColorIndex(p_line3, ResourceConstants.ReadInt32(110644));
                EntityMatrixTransformer.TransformBy(p_line3, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                returnlist.Add(p_line3);

                // Both ends of the first row line come from values read through ResourceConstants.
                // The other two row lines span sheet_x plus a value read through
                // ResourceConstants. None of the three gets a color index, unlike the other
                // entities here.
                Line p_row = new Line();
                Point2dAssigner.InitPoint(ref e1, ResourceConstants.ReadDouble(110648), ResourceConstants.ReadDouble(110656));
                LineStartPointSetter.SetStartPoint(p_row, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110664)));
                e1 = Point2dVectorAdder.Offset(e1, new Vector2d(ResourceConstants.ReadDouble(110672), ResourceConstants.ReadDouble(110680)));
                LineEndPointSetter.SetEndPoint(p_row, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110688)));
                EntityLayerSetter.SetLayer(p_row, Table_Layer);
                EntityMatrixTransformer.TransformBy(p_row, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                returnlist.Add(p_row);

                p_row = new Line();
                Point2dAssigner.InitPoint(ref e1, ResourceConstants.ReadDouble(110696), ResourceConstants.ReadDouble(110704));
                LineStartPointSetter.SetStartPoint(p_row, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110712)));
                e1 = Point2dVectorAdder.Offset(e1, new Vector2d(sheet_x + ResourceConstants.ReadDouble(110720), ResourceConstants.ReadDouble(110728)));
                LineEndPointSetter.SetEndPoint(p_row, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110736)));
                EntityLayerSetter.SetLayer(p_row, Table_Layer);
                EntityMatrixTransformer.TransformBy(p_row, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                returnlist.Add(p_row);

                p_row = new Line();
                Point2dAssigner.InitPoint(ref e1, ResourceConstants.ReadDouble(110744), ResourceConstants.ReadDouble(110752));
                LineStartPointSetter.SetStartPoint(p_row, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110760)));
                e1 = Point2dVectorAdder.Offset(e1, new Vector2d(sheet_x + ResourceConstants.ReadDouble(110768), ResourceConstants.ReadDouble(110776)));
                LineEndPointSetter.SetEndPoint(p_row, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(110784)));
                EntityLayerSetter.SetLayer(p_row, Table_Layer);
                EntityMatrixTransformer.TransformBy(p_row, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin())));
                returnlist.Add(p_row);
            }

            // The title sits at an X equal to sheet_x divided by a value read through
            // ResourceConstants, and at a height offset from the enlarged sheet_y. Its fifth
            // argument is sheet_x times a value read through ResourceConstants, so that argument
            // grows with the sheet width.
            Point2dAssigner.InitPoint(ref e1, sheet_x / ResourceConstants.ReadDouble(110792), sheet_y + ResourceConstants.ReadDouble(110800));
            returnlist.Add(DrawingTextFactory.CreateText(Title_Layer, base_pt, e1, ResourceConstants.ReadDouble(110808), sheet_x * ResourceConstants.ReadDouble(110816),
                ProfileNameGetter.GetTitle(prof), (AttachmentPoint)ResourceConstants.ReadInt32(110824), xsectable_titleS_id));
            // labpad is passed to both texts of every label pair, so all pair labels share it.
            double labpad = ResourceConstants.ReadDouble(110860);

            if (inc_lbls)
            {
                Point2d lbl_pt = new Point2d();
                Point2d lbl_loc;
                Line p_line5;

                // Two fixed texts with strings read from StringTable are placed at positions read
                // through ResourceConstants, on NSL_Layer in the title style.
                Point2dAssigner.InitPoint(ref e1, ResourceConstants.ReadDouble(110868), ResourceConstants.ReadDouble(110876));
                returnlist.Add(DrawingTextFactory.CreateText(NSL_Layer, base_pt, e1, ResourceConstants.ReadDouble(110884), ResourceConstants.ReadDouble(110892),
                    StringTable.ReadInternedString(29205), (AttachmentPoint)ResourceConstants.ReadInt32(110900), xsectable_titleS_id));
                Point2dAssigner.InitPoint(ref e1, ResourceConstants.ReadDouble(110904), ResourceConstants.ReadDouble(110912));
                returnlist.Add(DrawingTextFactory.CreateText(NSL_Layer, base_pt, e1, ResourceConstants.ReadDouble(110920), ResourceConstants.ReadDouble(110928),
                    StringTable.ReadInternedString(151006), (AttachmentPoint)ResourceConstants.ReadInt32(110936), xsectable_titleS_id));

                // Each LabelPair adds a level text, a chainage text and a tick under each. The
                // texts are shifted into lbl_loc before CreateText is called. The ticks start from
                // the unshifted lbl_pt and get the same shift through their displacement, so both
                // end up aligned with the profile.
                foreach (LabelPair lp in prof.LabelPairs)
                {
                    Point2dAssigner.InitPoint(ref lbl_pt, LabelPairRdGetter.GetOffset(lp), ResourceConstants.ReadDouble(110972));
                    // lbl_loc's X is the pair's offset minus the chosen profile point's distance,
                    // matching the profile shift. For example, offset 30 with that point at
                    // distance 10 gives a local X of 20.
                    lbl_loc = Point2dVectorAdder.Offset(lbl_pt, new Vector2d(-ProfilePointDistanceReader.GetX(ProfilePointListIndexer.ItemAt(prof.prfpoints, ResourceConstants.ReadInt32(110980))), ResourceConstants.ReadDouble(110984)));
                    // The level is rounded to a digit count read through ResourceConstants. The
                    // attachment differs when the pair's offset equals a value read through
                    // ResourceConstants, and the chainage text below uses the same test.
                    bf = System.Math.Round(LabelPairElevationGetter.GetLevel(lp), ResourceConstants.ReadInt32(111000));
                    returnlist.Add(DrawingTextFactory.CreateText(NSL_Layer, base_pt, lbl_loc, ResourceConstants.ReadDouble(110992), labpad,
                         DoubleToTextFormatter.Format(ref bf, StringTable.ReadInternedString(89560)),
                         (AttachmentPoint)(LabelPairRdGetter.GetOffset(lp) == ResourceConstants.ReadDouble(111004)
                        ? ResourceConstants.ReadInt32(111016) : ResourceConstants.ReadInt32(111012)), xsectable_grid_id));

                    p_line5 = new Line();
                    e1 = Point2dTranslator.Offset(lbl_pt, new Vector2d(ResourceConstants.ReadDouble(111020), ResourceConstants.ReadDouble(111028)));
                    LineStartPointSetter.SetStartPoint(p_line5, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(111036)));
                    e1 = Point2dVectorAdder.Offset(e1, new Vector2d(ResourceConstants.ReadDouble(111044), ResourceConstants.ReadDouble(111052)));
                    LineEndPointSetter.SetEndPoint(p_line5, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(111060)));
                    EntityLayerSetter.SetLayer(p_line5, Table_Layer);
                    EntityColorIndexSetter.SetColorIndex(p_line5, ResourceConstants.ReadInt32(111068));
                    EntityMatrixTransformer.TransformBy(p_line5, DisplacementMatrixFactory.Displacement(VectorSumCalculator.Add(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin()), new Vector3d(-ProfilePointDistanceReader.GetX(ProfilePointListIndexer.ItemAt(prof.prfpoints, ResourceConstants.ReadInt32(111072))), ResourceConstants.ReadDouble(111076), ResourceConstants.ReadDouble(111084)))));
                    returnlist.Add(p_line5);

                    Point2dAssigner.InitPoint(ref lbl_pt, LabelPairRdGetter.GetOffset(lp), ResourceConstants.ReadDouble(111092));
                    lbl_loc = Point2dVectorAdder.Offset(lbl_pt, new Vector2d(-ProfilePointDistanceReader.GetX(ProfilePointListIndexer.ItemAt(prof.prfpoints, ResourceConstants.ReadInt32(111100))), ResourceConstants.ReadDouble(111104)));
                    // The chainage adds the profile's start chainage to the pair's offset. For
                    // example, offset 30 and start chainage 1200 give 1230, rounded and formatted
                    // like the level labels on the left.
                    bf = System.Math.Round(LabelPairRdGetter.GetOffset(lp) + ProfileStartChainageReader.GetStartChainage(prof), ResourceConstants.ReadInt32(111120));
                    returnlist.Add(DrawingTextFactory.CreateText(NSL_Layer, base_pt, lbl_loc, ResourceConstants.ReadDouble(111112), labpad,
                         DoubleToTextFormatter.Format(ref bf, StringTable.ReadInternedString(29420)),
                         (AttachmentPoint)(LabelPairRdGetter.GetOffset(lp) == ResourceConstants.ReadDouble(111124)
                        ? ResourceConstants.ReadInt32(111136) : ResourceConstants.ReadInt32(111132)), xsectable_grid_id));

                    p_line5 = new Line();
                    e1 = Point2dTranslator.Offset(lbl_pt, new Vector2d(ResourceConstants.ReadDouble(111140), ResourceConstants.ReadDouble(111148)));
                    LineStartPointSetter.SetStartPoint(p_line5, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(111156)));
                    e1 = Point2dVectorAdder.Offset(e1, new Vector2d(ResourceConstants.ReadDouble(111164), ResourceConstants.ReadDouble(111172)));
                    LineEndPointSetter.SetEndPoint(p_line5, new Point3d(Point2dCoordinateReader.GetX(ref e1), Point2dXYAccessor.GetY(ref e1), ResourceConstants.ReadDouble(111180)));
                    EntityLayerSetter.SetLayer(p_line5, Table_Layer);
                    EntityColorIndexSetter.SetColorIndex(p_line5, ResourceConstants.ReadInt32(111188));
                    EntityMatrixTransformer.TransformBy(p_line5, DisplacementMatrixFactory.Displacement(VectorSumCalculator.Add(Point3dSubtractor.Subtract(base_pt, OriginMappingAndClockFactory.Origin()), new Vector3d(-ProfilePointDistanceReader.GetX(ProfilePointListIndexer.ItemAt(prof.prfpoints, ResourceConstants.ReadInt32(111192))), ResourceConstants.ReadDouble(111196), ResourceConstants.ReadDouble(111204)))));
                    returnlist.Add(p_line5);
                }
            }
            else
            {
                // Without labels, chainage texts are placed along the profile every length times a
                // factor read through ResourceConstants, while pd is below the profile length. The
                // end chainage is then added separately.
                double pd;
                Point2d ch_pt = new Point2d();
                Point2d end_pt = new Point2d();
                for (pd = ResourceConstants.ReadDouble(111212); pd < ProfileLengthReader.GetLength(prof); pd += length * ResourceConstants.ReadInt32(111284))
                {
                    Point2dAssigner.InitPoint(ref ch_pt, pd, ResourceConstants.ReadDouble(111220));
                    // pd is truncated to an int and taken modulo the factor times length. length
                    // and that factor must be non-zero, or % throws DivideByZeroException. The
                    // result picks between two CreateText calls that differ only in the size and
                    // attachment values they read through ResourceConstants.
                    if ((int)pd % (ResourceConstants.ReadInt32(111228) * length) == ResourceConstants.ReadInt32(111232))
                    {
                        // Each label shows pd plus the start chainage. For example, pd 20 on a
                        // profile starting at 1200 gives 1220, rounded to a digit count read
                        // through ResourceConstants.
                        bf = System.Math.Round(pd + ProfileStartChainageReader.GetStartChainage(prof), ResourceConstants.ReadInt32(111252));
                        returnlist.Add(DrawingTextFactory.CreateText(GridText_Layer, base_pt, ch_pt,
                         ResourceConstants.ReadDouble(111236), ResourceConstants.ReadDouble(111244),
                         DoubleToTextFormatter.Format(ref bf, StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(111256), xsectable_grid_id));
                    }
                    else
                    {
                        bf = System.Math.Round(pd + ProfileStartChainageReader.GetStartChainage(prof), ResourceConstants.ReadInt32(111276));
                        returnlist.Add(DrawingTextFactory.CreateText(GridText_Layer, base_pt, ch_pt,
                            ResourceConstants.ReadDouble(111260), ResourceConstants.ReadDouble(111268),
                            DoubleToTextFormatter.Format(ref bf, StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(111280), xsectable_grid_id));
                    }
                }

                // The loop stops strictly below the profile length, so this extra label always
                // marks the exact end chainage, even when the length is not a whole number of
                // steps, and the end is never labelled twice.
                Point2dAssigner.InitPoint(ref end_pt, ProfileLengthReader.GetLength(prof), ResourceConstants.ReadDouble(111288));
                bf = System.Math.Round(ProfileLengthReader.GetLength(prof) + ProfileStartChainageReader.GetStartChainage(prof), ResourceConstants.ReadInt32(111312));
                returnlist.Add(DrawingTextFactory.CreateText(GridText_Layer, base_pt, end_pt,
                     ResourceConstants.ReadDouble(111296), ResourceConstants.ReadDouble(111304),
                     DoubleToTextFormatter.Format(ref bf, StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(111316), xsectable_grid_id));
            }

            // The profile polyline was built near the start, because its XData needs the border,
            // but it is appended here, so it is the last entity in the returned list.
            returnlist.Add(p_prof);

            return returnlist;
        }
    }
}
