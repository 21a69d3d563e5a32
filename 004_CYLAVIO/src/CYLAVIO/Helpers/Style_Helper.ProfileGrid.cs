/*
 * Builds horizontal grid lines over a profile polyline. GetRegionUnderProfile closes a region from
 * the profile and its bottom line. GetHorizontalGridLines offsets the bottom line in steps and
 * clips each offset against the profile. IsSegmentInsideRegion then uses a parity test to decide
 * which clipped pieces are kept. The region is created and disposed inside GetHorizontalGridLines,
 * and the returned lines are left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public partial class Style_Helper
    {
        /// <summary>
        /// به صورت expand از هر منحنی خط به موازات خود منحنی تولید میکند
        /// offset پارامتر فاصله بین خطوط
        /// </summary>
        public static List<Line> GetHorizontalGridLines(Polyline pf, Line bottomLine, double offset)
        {
            Point3d centerPl;
            Point3d centerSegment;

            List<Line> lst = new List<Line>();

            double offsetBackup = offset;
            double offsetOrg = offset;
            // Only the first offset is multiplied by 25.4; later offsets subtract the unscaled
            // step, so a step of 2 gives 50.8, then 48.8, 46.8 and so on.
            offset *= 2.54 * 10;

            using (var polyRegion = GetRegionUnderProfile(pf, bottomLine))
            {
                var pfBound = pf.GeometricExtents;
                var prBound = polyRegion.GeometricExtents;

                var avarageX = (prBound.MaxPoint.X + prBound.MinPoint.X) / 2;
                var averageY = (prBound.MaxPoint.Y + prBound.MinPoint.Y) / 2;
                centerPl = new Point3d(avarageX, averageY, 0);

                var maxY = pfBound.MaxPoint.Y;

                // The count uses the unscaled step and the height from the bottom line's start to
                // the profile's top, truncated. For example, a height of 10 with a step of 2 gives
                // 5 lines, which are added whole without clipping.
                var nDiv = (int)((maxY - bottomLine.StartPoint.Y) / offsetOrg);

                int i;
                Line ln, ln1;
                for (i = 0; i < nDiv; i += 1)
                {
                    ln1 = bottomLine.GetOffsetCurves(offset)[0] as Line;
                    lst.Add(ln1);
                    offset -= offsetBackup;
                }
                // This offset line is the first one that gets clipped against the profile.
                ln = bottomLine.GetOffsetCurves(offset)[0] as Line;

                offset -= offsetBackup;
                // Clipping repeats with each next offset until an offset line no longer crosses
                // the profile at all.
                while (true)
                {
                    var ptsList = new List<Point3d>();
                    var points = new Point3dCollection();
                    pf.IntersectWith(ln, Intersect.OnBothOperands, points, IntPtr.Zero, IntPtr.Zero);

                    if (points.Count == 0)
                        break;

                    // The offset line's own ends are added so that the outer pieces beyond the
                    // first and last crossings are tested too.
                    ptsList.Add(ln.StartPoint); ptsList.Add(ln.EndPoint);
                    foreach (Point3d pt in points)
                        ptsList.Add(pt);

                    // Sorting by X puts the points in order along the line, which relies on the
                    // offset lines being horizontal.
                    ptsList = ptsList.OrderBy(p => p.X).ToList();

                    var leftPoint = ptsList[0];
                    for (i = 1; i < ptsList.Count; i++)
                    {
                        centerSegment = new Point3d((leftPoint.X + ptsList[i].X) / 2, (leftPoint.Y + ptsList[i].Y) / 2, 0);

                        // Each piece between neighbouring sorted points is kept only if its
                        // midpoint tests inside the region.
                        if (IsSegmentInsideRegion(centerSegment, centerPl, polyRegion))
                            lst.Add(new Line(leftPoint, ptsList[i]));

                        leftPoint = ptsList[i];
                    }
                    ln = bottomLine.GetOffsetCurves(offset)[0] as Line;

                    offset -= offsetBackup;
                }

                // Only the last offset line, the one that missed the profile, is disposed here;
                // the kept lines are returned undisposed.
                ln.Dispose();
            }

            return lst;
        }

        public static bool IsSegmentInsideRegion(Point3d mid, Point3d regionCenter, Polyline region)
        {

            bool inside = false;
            using (var testLine = new Line(mid, regionCenter))
            {
                // The ray is stretched past the region's centre by the diagonal of the region's
                // extents, so its end always lies outside the region.
                var ext = region.GeometricExtents;
                var reach = ext.MinPoint.DistanceTo(ext.MaxPoint);
                // When the midpoint equals the centre there is no direction to stretch along, so
                // the test line stays zero length.
                if (testLine.Delta.Length > 0)
                    testLine.EndPoint = regionCenter + testLine.Delta.GetNormal() * reach;

                var points = new Point3dCollection();
                testLine.IntersectWith(region, Intersect.OnBothOperands, points, IntPtr.Zero, IntPtr.Zero);
                // A ray from an inside point crosses the boundary an odd number of times; an even
                // count, including zero, means the point is outside.
                if (points.Count % 2 == 1)
                    inside = true;
            }

            return inside;
        }

        /// <summary>
        /// بخشی از چند ضلعی که کف نمیباشد را از چند صلعی پروفیل کسر میکند
        /// </summary>
        /// <param name="pf">چند ضلعی پروفیل، ورودی</param>
        /// <param name="bottomLine">مشخص کننده خط کف چند ضلعی، ورودی</param>
        public static Polyline GetRegionUnderProfile(Polyline pf, Line bottomLine)
        {
            Polyline polyRegion = new Polyline();
            int k = 0;
            // Only vertices at even indices are copied, so a profile with 5 vertices contributes
            // vertices 0, 2 and 4.
            for (int j = 0; j < pf.NumberOfVertices; j += 2)
            {
                polyRegion.AddVertexAt(k, pf.GetPoint2dAt(j), 0, 0, 0);
                k++;
            }
            // The bottom endpoint with the larger X is appended first, whichever way the line was
            // drawn. When both X values are equal, no bottom vertex is added.
            if (bottomLine.StartPoint.X > bottomLine.EndPoint.X)
            {
                polyRegion.AddVertexAt(k, new Point2d(bottomLine.StartPoint.X, bottomLine.StartPoint.Y), 0, 0, 0);
                polyRegion.AddVertexAt(k + 1, new Point2d(bottomLine.EndPoint.X, bottomLine.EndPoint.Y), 0, 0, 0);
            }
            else
            {
                if (bottomLine.StartPoint.X < bottomLine.EndPoint.X)
                {
                    polyRegion.AddVertexAt(k, new Point2d(bottomLine.EndPoint.X, bottomLine.EndPoint.Y), 0, 0, 0);
                    polyRegion.AddVertexAt(k + 1, new Point2d(bottomLine.StartPoint.X, bottomLine.StartPoint.Y), 0, 0, 0);
                }
            }
            // Closing joins the last bottom vertex back to the first profile vertex. The new
            // polyline must be disposed by the caller.
            polyRegion.Closed = true;

            return polyRegion;
        }
    }
}
