/*
 * Converts geographic positions through a change of terrestrial reference frame onto a projected
 * plane, and builds drawing pieces for labelling a point. Each conversion turns latitude/longitude
 * into Cartesian coordinates on a source ellipsoid, transforms them between frames, and returns to
 * latitude/longitude on the projection's ellipsoid. It then sends the result to a projector chosen
 * by the projection's type string. If no type matches, the default projXY is returned.
 * CreateLabelText uses ComputeEvenColumnWidth and ComputePadding to align keys with runs of dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal partial class BlockExporter
    {
        public static projXY ConvertLatLonToProjXY(Ellipsoid sourceEllipsoid, TRF sourceTrf, Projection projection, LatLon position, UnitLANNODEX mainUnit)
        {
            projXY result = projXY.default_;
            double a = Projections.a(projection);
            double b = Projections.f(projection);
            // The target ellipsoid comes from the projection's a and f values, and its flag is
            // whether the projection's b value is nonzero.
            Ellipsoid ellip_cs = new Ellipsoid(a, b, Projections.b(projection) != 0);
            TRF source_TRF = sourceTrf;
            string target_trf_name = Projections.trf(projection);
            TRF target_TRF = new TRF(target_trf_name);
            CartesianPoint cartesian = CoordinateConverter.ToCartesian(position, sourceEllipsoid);
            // Moves the point from the caller's frame into the frame named by the projection, so
            // the later projection works in the projection's own datum.
            CartesianPoint transformed = CartesianPoint.Transform(cartesian, source_TRF, target_TRF);
            LatLon transform_pozition = CoordinateConverter.ToLatLon(transformed, ellip_cs);
            string cur_proj = Projections.ctype(projection);
            if (cur_proj == "LL57")
            {
                result = ToProjected(transform_pozition, projection, ellip_cs);
            }
            else if (cur_proj == "UTM")
            {
                projectUTM pUTM = new projectUTM(ellip_cs);
                result = pUTM.ForwardProject(transform_pozition, projection);
            }
            else if (cur_proj == "stereo")
            {
                StereoProj st = new StereoProj(ellip_cs, Projections.lon_0(projection), Projections.lat_0(projection));
                result = st.forwardProject(transform_pozition, projection);
            }
            return result;
        }

        public static projXY ConvertLatLonToProjXYFromTrf(TRF targetTrf, Projection projection, LatLon position, UnitLANNODEX mainUnit)
        {
            projXY result = projXY.default_;
            Ellipsoid ellip_cs = new Ellipsoid(ResourceConstants.ReadDouble(85948), ResourceConstants.ReadDouble(85956));
            double a = Projections.a(projection);
            double b = Projections.f(projection);
            Ellipsoid ellip_cs2 = new Ellipsoid(a, b, Projections.b(projection) != 0);
            TRF target_TRF = targetTrf;
            CartesianPoint cartesian = CoordinateConverter.ToCartesian(position, ellip_cs);
            CartesianPoint transformed = CartesianPoint.Transform(cartesian, new TRF(TRF.Location.WGS84), target_TRF);
            LatLon transform_pozition = CoordinateConverter.ToLatLon(transformed, ellip_cs2);
            string cur_proj = Projections.ctype(projection);
            if (cur_proj == "LL57")
            {
                result = ToProjected(transform_pozition, projection, ellip_cs2);
                // Only the LL57 branch divides both coordinates by the main unit's factor; the
                // other branches return the projector's values unscaled.
                result.Y = result.Y / mainUnit.TransformToMainUnit();
                result.X = result.X / mainUnit.TransformToMainUnit();
            }
            else if (cur_proj == "UTM")
            {
                projectUTM pUTM = new projectUTM(ellip_cs2);
                result = pUTM.ForwardProject(transform_pozition, projection);
            }
            else if (cur_proj == "stereo")
            {
                StereoProj st = new StereoProj(ellip_cs2, Projections.lon_0(projection), Projections.lat_0(projection));
                result = st.forwardProject(transform_pozition, projection);
            }
            else if (cur_proj == "LL_2")
            {
                // LL_2 passes angles in radians, so latitude, longitude, lon_0 and lat_ts are each
                // converted from degrees (for example 90° becomes π/2).
                double u;
                double v;
                (u, v) = MercatorForwardProjector.LatLonToXY(
                    Math.PI * transform_pozition.lat / 180.0,
                    Math.PI * transform_pozition.lon / 180.0,
                    Projections.x_0(projection),
                    Projections.toposfer(projection),
                    ellip_cs2.a,
                    ellip_cs2.e,
                    Math.PI * Projections.lon_0(projection) / 180.0,
                    Math.PI * Projections.lat_ts(projection) / 180.0);
                result = new projXY(u, v);
            }
            return result;
        }

        public static List<Point3d> CreateArcPoints(Point3d center, double radius, int segmentCount)
        {
            List<Point3d> result = new List<Point3d>();
            // Step angle in degrees, for example 8 segments gives 45°, producing points at 0°, 45°
            // … 315°. The 360° point is not repeated, so the ring is not closed. Each point is
            // placed at Z = 5.0.
            double num = 360.0 / segmentCount;
            for (int i = 0; i < segmentCount; i++)
            {
                double num2 = i * num * Math.PI / 180.0;
                result.Add(new Point3d(center.X + radius * Math.Cos(num2), center.Y + radius * Math.Sin(num2), 5.0));
            }
            return result;
        }

        public static MText CreateLabelText(Dictionary<string, string> latLonItems, Dictionary<string, string> xyItems, Point3d startPoint, Point3d endPoint, double textHeight)
        {
            MText result = new MText();
            // The temporary line is used only for its bounds: the label is anchored at the minimum
            // X and maximum Y of the box spanned by the two points.
            Line line = new Line(startPoint: startPoint, endPoint: endPoint);
            Extents3d extents = line.Bounds.Value;
            Point3d minPoint = extents.MinPoint;
            double x_delt = minPoint.X;
            minPoint = extents.MaxPoint;
            Point3d polarTextPos = new Point3d(x_delt, minPoint.Y, ResourceConstants.ReadDouble(86068));
            int longest_lat_lon_item = ComputeEvenColumnWidth(main: latLonItems, second: xyItems);
            var lat_lon_m = ";m;";
            string lat_lon_text_block = "";
            foreach (KeyValuePair<string, string> lat_lon_item in latLonItems)
            {
                int delt_needs = ComputePadding(lat_lon_item.Key, longest_lat_lon_item);
                // The loop steps by 3, so the number of "..." groups is ceil(steps/3). Padding 6
                // gives steps 3 and one group, while padding 9 gives steps 4 and two groups (i =
                // 0, 3). Zero padding still yields one group.
                int steps = (delt_needs + 3) / 3;
                string dots = "";
                for (int i = 0; i < steps; i += 3)
                {
                    dots = string.Concat(dots, "...");
                }
                // Each entry starts with \P, the MText paragraph break, so the block begins with
                // an empty first line. Each row is key, dots, the literal ";m;" and then the
                // value.
                lat_lon_text_block = $"{lat_lon_text_block}\\P{lat_lon_item.Key}{dots}{lat_lon_m}{lat_lon_item.Value}";
            }
            lat_lon_text_block = string.Concat(lat_lon_text_block, "");
            foreach (KeyValuePair<string, string> x_y_item in xyItems)
            {
                int delt_needs2 = ComputePadding(x_y_item.Key, longest_lat_lon_item);
                // When the padding equals one resource constant, it is reduced by another before
                // the dot count is derived.
                if (delt_needs2 == ResourceConstants.ReadInt32(86128))
                {
                    delt_needs2 -= ResourceConstants.ReadInt32(86132);
                }
                int steps2 = (delt_needs2 + 3) / 3;
                string dots2 = "";
                for (int j = 0; j < steps2; j += 3)
                {
                    dots2 = string.Concat(dots2, "...");
                }
                lat_lon_text_block = $"{lat_lon_text_block}\\P{x_y_item.Key}{dots2}{lat_lon_m}{x_y_item.Value}";
            }
            result.Contents = lat_lon_text_block;
            result.Location = polarTextPos;
            // MiddleLeft makes the anchor point the middle of the block's left edge.
            result.Attachment = AttachmentPoint.MiddleLeft;
            result.Height = textHeight;
            return result;
        }

        public static int ComputePadding(string key, int width)
        {
            int keyLength = key.Length;
            // Negative when the key is longer than width. With the width from
            // ComputeEvenColumnWidth this cannot happen, because that width is at least every
            // key's length.
            return width - keyLength;
        }

        public static int ComputeEvenColumnWidth(Dictionary<string, string> main, Dictionary<string, string> second)
        {
            List<int> keyLengths = new List<int>();
            foreach (KeyValuePair<string, string> item in main)
            {
                keyLengths.Add(item.Key.Length);
            }
            foreach (KeyValuePair<string, string> item2 in second)
            {
                keyLengths.Add(item2.Key.Length);
            }
            // Max throws InvalidOperationException when both dictionaries are empty.
            int threeDotes = keyLengths.Max();
            int reminder = threeDotes % 3;
            // Adds the remainder rather than rounding to a multiple of 3: length 7 gives 8, length
            // 8 gives 10, and length 9 stays 9.
            return threeDotes + reminder;
        }
    }
}
