using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace CYLAVIO.Models.Topography
{
    // Members the section pieces (XSection.TinEvaluation, .LabelPairs, .TriangleElevation) read and no file holds, written from their
    // calls.
    public partial class XSection
    {
        // Set by the TIN evaluation (XSection.TinEvaluation): spans of the pairs between the toes and the
        // road width.
        public double offElvInsideToeTopOff_MaxOffset, offElvInsideToeTopOff_MaxElv;
        public double offElvInsideToeBottomOff_MaxOffset, offElvInsideToeBottomOff_MaxElv;
        public double width_roadway;
        // Set by evaluateOffElevPairsFromTin and setProperties (XSection.LabelPairs).
        public double pipeDist, maxLowerAreaDist, minLowerAreaElev, maxLowerAreaElev, area;
        // Highest and lowest pair of the section, found by evaluateCrestToe.
        public offElv crest, toe;
        // The COM object Dispose releases; nothing in this version sets it.
        private object ts;

        /// <summary>Elevation at p on the face that holds it, -1 when no face does.</summary>
        private double getSlopeCrosOff(IEnumerable<TriFace> triang, Point2d p)
        {
            TriFace f = triang.FirstOrDefault(t => t.Contains2D(p));
            return f == null ? -1 : f.InterpolateZ(p.X, p.Y);
        }

        /// <summary>Elevation at p on the triangle that holds it, code_defns.VOID_ELEV when none does.</summary>
        public double get_elevation_from_3dface(IEnumerable<ElementTriangle> triang, Point2d p)
        {
            foreach (ElementTriangle tri in triang)
            {
                var f = new TriFace(corner(tri, 0), corner(tri, 1), corner(tri, 2));
                if (f.Contains2D(p))
                    return getZ(tri, new Point3d(p.X, p.Y, 0));
            }
            return code_defns.VOID_ELEV;
        }

        private static Point3d corner(ElementTriangle tri, int i) => new Point3d(tri.Vertices[i].X, tri.Vertices[i].Y, tri.Vertices[i].Z);

        /// <summary>The crest is the highest pair of the section, the toe the lowest.</summary>
        public void evaluateCrestToe()
        {
            crest = offElevPairs.OrderByDescending(o => o.elev).First();
            toe = offElevPairs.OrderBy(o => o.elev).First();
        }

        /// <summary>
        /// Area between the level of the highest pair and the ground line, over the pairs in offset
        /// order.
        /// </summary>
        public double getArea()
        {
            List<offElv> pts = offElevPairs.OrderBy(p => p.offset).ToList();
            double top = pts.Max(p => p.elev);
            double a = 0;
            for (int i = 1; i < pts.Count; i++)
                a += (pts[i].offset - pts[i - 1].offset) * ((top - pts[i].elev) + (top - pts[i - 1].elev)) / 2;
            return a;
        }

        /// <summary>A label pair at an offset, its text laid out as the label loops of setLabelPairsParallel lay it out.</summary>
        public LabelPair offset_2_rd(double offset, double elevation)
        {
            var coordLoc = Interpolation.ConvertFromXSOffset(offset, this.xline).ToString("F2") + " RD";
            return new LabelPair((offset.ToString("F2") + " m").PadRight(20) + coordLoc.PadRight(20) + elevation.ToString("F2") + " m", offset, elevation);
        }
    }

    public static class code_defns
    {
        // Orders of the section labels setLabelPairsParallel knows.
        public enum direction { left_to_right, interval_only, right_to_left }

        // The elevation get_elevation_from_3dface gives where no triangle lies.
        public const double VOID_ELEV = -9999.0;
    }

    public static class Interpolation
    {
        /// <summary>
        /// A section offset (measured back from the line's end) as a signed distance from the
        /// section's centre point.
        /// </summary>
        public static double ConvertFromXSOffset(double offset, XSECLINE line) => offset - line.rightOff;
    }
}
