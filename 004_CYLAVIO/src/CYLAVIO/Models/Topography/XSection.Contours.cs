using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYLAVIO.Models.Topography
{
    public partial class XSection : IDisposable
    {

        /// <summary>
        /// Builds the offset/elevation list cp from contour crossings. Each contour is flattened to
        /// elevation 0 so the 2D intersection with the section line registers, then its own
        /// elevation is restored.
        /// </summary>
        public void evaluateOffElevPairs(List<Polyline> cont)
        {
            foreach (Polyline poly in cont)
            {
                Point3dCollection pts = new Point3dCollection();
                double z = poly.Elevation;
                // Elevation is written below, so the polyline must be open for write.
                poly.UpgradeOpen();
                poly.Elevation = 0.0;
                Line l = new Line(xline.From, xline.To);
                try
                {
                    // OnBothOperands keeps only crossings within both the section line and the
                    // contour, not on their extensions.
                    l.IntersectWith(poly, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
                    if (pts.Count > 0)
                    {
                        Point3dCollection dupli = RemoveDuplicates(pts);
                        foreach (Point3d p in dupli)
                        {
                            double xVal = l.StartPoint.DistanceTo(p);
                            // Offset is measured from the centre: points nearer the start than the
                            // centre get a positive offset, points beyond it a negative one. With
                            // a start-to-centre distance of 40, a crossing 55 from the start gets
                            // offset -15.
                            double xVal2 = xline.center.DistanceTo(l.StartPoint);
                            offElv r = new offElv(xVal2 - xVal, z);
                            r.setXY(p.X, p.Y);
                            this.offElevPairs.Add(r);
                        }
                    }
                    poly.Elevation = z;
                }
                finally
                {
                    if (l != null) l.Dispose();
                }
            }


            // Guarantees a point at offset 0, so the section always has a value at the centre.
            if (this.offElevPairs.Find(x => x.offset == 0) == null) interpolateZero();

            if (offElevPairs.Count > 1)
            {
               XSMaxHorizRun = offElevPairs.Max(x => x.offset) - offElevPairs.Min(x => x.offset); // calculating the horizontal run of final object
                XSMaxElev = offElevPairs.Max(x => x.elev) - offElevPairs.Min(x => x.elev); // calculating the vertical run of final object
                XSMinOffElv = offElevPairs.Min(x => x.offset);
                xsMaxVelocity = offElevPairs.Max(x => x.velocity);
                // Incr is rounded to a whole number, so 7.6 gives 8 - 1 = 7.
                TotalSectionHeight = Math.Round(Incr, 0) - 1.0;
            }
        }


        public double getElevationatXY(IEnumerable<EleTri> triang, Point2d p)
        {
            double elev = 0;
            bool result = false;
            int count = 0;
            // The triangle set does not change between passes, so a point lying in no triangle
            // gives 100 identical passes and then elevation 0.
            do
            {
                foreach (EleTri v in triang)
                {
                    if (inTriangle(v, p))
                    {
                        elev = calcElev(v, new Point3d(p.X, p.Y, 0.0));
                        result = true;
                        break;
                    }
                }
                count += 1;
            } while (!result && count < 100);

            return elev;
        }

        public double getElevationatXY(IEnumerable<TriFace> triang, Point2d p)
        {
            double elev = 0;
            bool result = false;
            int count = 0;
            do
            {
                foreach (TriFace v in triang)
                {
                    if (inTriangle(v, p))
                    {
                        elev = calcElev(v, new Point3d(p.X, p.Y, 0.0));
                        result = true;
                        break;
                    }
                }
                count += 1;
            } while (!result && count < 100);

            return elev;
        }
    }
}
