using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Models.Topography
{
    public partial class XSection : IDisposable
    {
        public void evalueateOffElevPairsFrom3DLines(List<Polyline3d> pl3s)
        {
            foreach (Polyline3d pl3d in pl3s)
            {
                // The flattened copy is disposed after each breakline, so it is used only for the
                // 2D intersection and the distance lookup.
                using (Polyline p3p = pl3d.to2dPolyline())
                {
                    Point3dCollection p3ds = new Point3dCollection();
                    using (Line cl = new Line(xline.startLocation(), xline.endLocation()))
                    {
                        p3p.IntersectWith(cl, Intersect.OnBothOperands, p3ds, IntPtr.Zero, IntPtr.Zero);
                        p3ds = p3ds.removeDuplicates();

                        // A breakline adds a pair only when more than one distinct crossing
                        // remains after duplicates are removed, and only the first crossing is
                        // used.
                        if (p3ds.Count > 1)
                        {
                            Point3d load = p3ds[0];
                            double x = p3p.distFromPoint(load);
                            // The distance is measured along the flattened polyline but looked up
                            // on the 3D breakline, so Z is taken from the 3D breakline.
                            Point3d p31 = pl3d.GetPointAtDist(x);
                            Point3d flat = new Point3d(p31.X, p31.Y, 0);
                            double pointDist = flat.DistanceTo(cl.StartPoint);
                            double centerDist = xline.centerLocation().DistanceTo(cl.StartPoint);
                            // With the centre 10 from the start and the crossing 4 from the start,
                            // the offset is 10 - 4 = 6. Points between the start and the centre
                            // give positive offsets.
                            offElv oe = new offElv(centerDist - pointDist, p31.Z);
                            oe.setXY(load.X, load.Y);
                            oe.layer = pl3d.Layer;
                            offElevPairs.Add(oe);
                        }
                    }
                }
            }
        }
    }
}
