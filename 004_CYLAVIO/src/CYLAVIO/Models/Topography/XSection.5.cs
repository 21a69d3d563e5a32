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
                Line l = new Line(SectionLine.StartPoint, SectionLine.EndPoint);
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
                            double xVal2 = SectionLine.CenterPoint.DistanceTo(l.StartPoint);
                            offElv r = new offElv(xVal2 - xVal, z);
                            r.setElevationPoint(p.X, p.Y);
                            this.cp.Add(r);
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
            if (this.cp.Find(x => x.offset == 0) == null) interpolateZero();

            if (cp.Count > 1)
            {
               XSMaxHorizRun = cp.Max(x => x.offset) - cp.Min(x => x.offset); // calculating the horizontal run of final object
                XSMaxElev = cp.Max(x => x.elev) - cp.Min(x => x.elev); // calculating the vertical run of final object
                XSMinOffElv = cp.Min(x => x.offElevDist);
                xsMaxVelocity = cp.Max(x => x.velocity);
                // Incr is rounded to a whole number, so 7.6 gives 8 - 1 = 7.
                TotalSectionHeight = Math.Round(Incr, 0) - 1.0;
            }
        }



        /// <summary>
        /// Acts only when the crossing count is odd. Later points lying more than 50 units from an
        /// even-indexed point are removed, and j steps back so the shifted element is checked too.
        /// The collection is changed in place and returned.
        /// </summary>
        public Point3dCollection RemoveDuplicates(Point3dCollection source)
        {
            if (source.Count % 2 != 0)
            {
                for (int i = 0; i <= source.Count - 2; i += 2)
                {
                    for (int j = 0; j <= source.Count - 1; j += 1)
                    {
                        if (j > i)
                        {
                            var distx = source[i].GetVectorTo(source[j]);
                            if (distx.Length > 50)
                            {
                                source.RemoveAt(j);
                                j -= 1;
                            }
                        }
                    }
                }
            }
            return source;
        }
        /// <summary>
        /// Adds a point at offset zero, interpolated between the
        /// nearest points on either side of it.
        /// </summary>
        public void interpolateZero()
        {
            try
            {
                if (cp.Count > 1)
                {
                    // Takes the nearest point on each side of zero by offElevDist. If either side
                    // is empty, Max/Min throws and the catch below skips adding the point.
                    var offsetStart = cp.Where(x => x.offElevDist < 0).ToList().Max(b => b.offElevDist);
                    var offsetEnd = cp.Where(y => y.offElevDist > 0).ToList().Min(n => n.offElevDist);

                    offElv point1 = cp.Find(a => a.offElevDist == offsetStart);
                    offElv point2 = cp.Find(a => a.offElevDist == offsetEnd);

                    double z = GetZ(0, point1.offset, point2.offset, point1.elev, point2.elev);

                    offElv zer0 = new offElv(0, z);
                    zer0.setElevationPoint(SectionLine.CenterPoint.X, SectionLine.CenterPoint.Y);
                    this.cp.Add(zer0);
                }
            }
            catch (Teigha.Runtime.Exception)
            {
            }
            catch (System.Exception)
            {
            }
        }

        public double GetZ(double x, double x1, double x2, double z1, double z2)
        {
            double z = 0;
            // When x1 equals x2, a nonzero numerator gives infinity, so z1 is used. A zero
            // numerator gives NaN, which passes through.
            double ratio = (x - x1) / (x2 - x1);
            if (double.IsInfinity(ratio)) z = z1;
            else z = (z2 - z1) * ratio + z1;
            return z;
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
