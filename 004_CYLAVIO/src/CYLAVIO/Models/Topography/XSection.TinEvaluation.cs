/*
 * Samples a triangulated surface along the section line and turns the samples into
 * offset/elevation pairs stored on the section. Each triangle face is intersected with a
 * two-vertex polyline laid over the line. Each crossing is projected onto a flattened copy of the
 * line to find its distance from the start. Any point whose surface lookup returns a marker value
 * is dropped. The line's end, middle and start are sampled the same way, then evaluateCrestToe
 * runs, the list is sorted and de-duplicated, and span figures and a roadway width are derived
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.DatabaseServices;


namespace CYLAVIO.Models.Topography
{
    public partial class XSection : IDisposable
    {
        // ==========================
        // Evaluate Off Elevation Pairs
        // ==========================
        public void evaluateOffElevPairsFromTinNew(IEnumerable<TriFace> triang)
        {
            double axisLen = xline.length;
            this.length = axisLen;

            List<Point3d> offPonts = new List<Point3d>();
            using (Polyline xsBnd = new Polyline())
            {
                Point3d crst = new Point3d();
                Point3d toe = new Point3d();

                xsBnd.AddVertexAt(0, new Point2d(xline.From.X, xline.From.Y), 0, 0, 0);
                // Both vertices are inserted at index 0, so the polyline runs from To back to
                // From. It serves only as the boundary handed to getIntersections and is disposed
                // when its using block ends.
                xsBnd.AddVertexAt(0, new Point2d(xline.To.X, xline.To.Y), 0, 0, 0);

                foreach (var f in triang)
                {
                    offPonts.AddRange(f.getIntersections(xsBnd));
                }

                // Z is set to 0 so that distances along toCr are measured in plan only.
                crst = new Point3d(xline.From.X, xline.From.Y, 0);
                toe = new Point3d(xline.To.X, xline.To.Y, 0);
                using (Line toCr = new Line(crst, toe))
                {
                    double along;
                    Point3d pl;
                    double slopeAt;

                    foreach (Point3d poff in offPonts)
                    {
                        var dist = getSlopeCrosOff(triang, new Point2d(poff.X, poff.Y));
                        // The values -1, -2 and 9999 come back from getSlopeCrosOff when it has no
                        // usable result, and such crossings are skipped.
                        if (dist == -1 || dist == -2 || dist == 9999)
                            continue;

                        // Passing false keeps the projection on the segment itself, so along stays
                        // between 0 and the line's length.
                        Point3d onLine = toCr.GetClosestPointTo(poff, false);
                        try
                        {
                            along = toCr.StartPoint.DistanceTo(onLine);
                        }
                        catch (Teigha.Runtime.Exception)
                        {
                            continue;
                        }

                        // Offsets are counted back from the To end: with axisLen 20 and a crossing
                        // 5 units from From, the offset is 15, and the start sample below gets
                        // offset 20.
                        offElv o = new offElv(axisLen - along, dist);
                        o.setXY(poff.X, poff.Y);
                        this.offElevPairs.Add(o);
                    }

                    // end of the section line
                    along = toCr.Length;
                    pl = toCr.GetPointAtDist(toCr.Length);
                    slopeAt = getSlopeCrosOff(triang, new Point2d(pl.X, pl.Y));
                    // Like the loop, this check rejects -1, -2 and 9999, so none of them is
                    // added here.
                    if (slopeAt != -1 && slopeAt != -2 && slopeAt != 9999)
                    {
                        offElv oEnd = new offElv(axisLen - along, slopeAt);
                        oEnd.setXY(pl.X, pl.Y);
                        this.offElevPairs.Add(oEnd);
                    }

                    // middle of the section line
                    along = toCr.Length / 2;
                    pl = toCr.GetPointAtDist(along);
                    slopeAt = getSlopeCrosOff(triang, new Point2d(pl.X, pl.Y));
                    if (slopeAt != -1 && slopeAt != -2 && slopeAt != 9999)
                    {
                        offElv oMid = new offElv(axisLen - along, slopeAt);
                        oMid.setXY(pl.X, pl.Y);
                        this.offElevPairs.Add(oMid);
                    }

                    // start of the section line
                    along = 0;
                    pl = toCr.GetPointAtDist(along);
                    slopeAt = getSlopeCrosOff(triang, new Point2d(pl.X, pl.Y));
                    if (slopeAt != -1 && slopeAt != -2 && slopeAt != 9999)
                    {
                        offElv oStart = new offElv(axisLen - along, slopeAt);
                        oStart.setXY(pl.X, pl.Y);
                        this.offElevPairs.Add(oStart);
                    }

                    // With two or fewer pairs the method returns here, before evaluateCrestToe,
                    // sorting and de-duplication, though the using blocks still dispose both
                    // entities.
                    if (this.offElevPairs.Count <= 2)
                        return;

                    this.evaluateCrestToe();
                }

                if (this.offElevPairs.Count > 1)
                {
                    // Sorting comes first because GroupBy yields groups in first-seen order, so
                    // the de-duplicated list stays ascending by offset.
                    this.offElevPairs = this.offElevPairs.OrderBy(o => o.offset).ToList();

                    // After sorting by offset, only the first pair of each exact offset is kept, so
                    // a crossing found on the shared edge of two faces counts once.
                    this.offElevPairs = this.offElevPairs
                        .GroupBy(o => o.offset)
                        .Select(g => g.First())
                        .ToList();
                }


                if (this.offElevPairs.Count > 4)
                {
                    // The first field takes the spread of elevations and the second the spread of
                    // offsets, so elevations from 100 to 106 give 6.
                    this.offElvInsideToeTopOff_MaxOffset = this.offElevPairs.Max(o => o.elev) - this.offElevPairs.Min(o => o.elev);
                    this.offElvInsideToeTopOff_MaxElv = this.offElevPairs.Max(o => o.offset) - this.offElevPairs.Min(o => o.offset);

                    // These two fields hold the smallest and largest offset of the sorted pairs.
                    this.offElvInsideToeBottomOff_MaxOffset = this.offElevPairs.Min(o => o.offset);
                    this.offElvInsideToeBottomOff_MaxElv = this.offElevPairs.Max(o => o.offset);

                    // For an elevation spread of 6.004, rounding gives 6.00, and the width becomes
                    // 4.8.
                    this.width_roadway = Math.Round(this.offElvInsideToeTopOff_MaxOffset, 2) - 1.2;
                }
            }
        }

    }
}
