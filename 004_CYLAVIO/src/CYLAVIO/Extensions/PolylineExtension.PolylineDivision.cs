using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// Divide the polyline by polyline.
        /// </summary>
        /// <param name="pl1">The polyline to divide</param>
        /// <param name="l">The polyline to divide from</param>
        /// <param name="extend">Default is true</param>
        /// <returns>A list of two polylines (one on left part and another on the right part)</returns>
        public static List<Teigha.DatabaseServices.Polyline> divideIntoTwo(this Teigha.DatabaseServices.Polyline pl1, Teigha.DatabaseServices.Polyline l, bool extend = true)
        {
            List<ModelPoint> listPnt = new List<ModelPoint>();
            List<Teigha.DatabaseServices.Polyline> listPl = new List<Teigha.DatabaseServices.Polyline>();
            Teigha.DatabaseServices.Polyline pl = pl1.Clone() as Teigha.DatabaseServices.Polyline;
            Teigha.DatabaseServices.Polyline tempPl = pl;
            try
            {
                // Intersections are taken against the dividing polyline, extended when extend is
                // true; only exactly two points lead to a split, any other count returns an empty
                // list.
                listPnt = pl.getIntersections(l, extend);
                // More than two hits with extend false is retried with the extended dividing
                // polyline, which can only add points.
                if(listPnt.Count > 2)
                {
                    listPnt = pl.getIntersections(l, true);
                }
                foreach (var item in listPnt)
                {
                    // A crossing inside a segment (a parameter that is not whole) is put in as a
                    // vertex after that segment's start vertex; one on a vertex is there already.
                    Teigha.Geometry.Point3d p2 = pl.GetClosestPointTo(new Teigha.Geometry.Point3d(item.x, item.y, item.ZCoordinate), false);
                    double b = pl.GetParameterAtPoint(p2);
                    if (Math.Floor(b) != b)
                        pl.AddVertexAt((int)b + 1, new Teigha.Geometry.Point2d(item.x, item.y), 0, 0, 0);
                }
                Teigha.DatabaseServices.Polyline pl2 = new Teigha.DatabaseServices.Polyline();
                Teigha.DatabaseServices.Polyline pl3 = new Teigha.DatabaseServices.Polyline();
                if(listPnt.Count == 2)
                {
                    foreach (var item in listPnt)
                    {
                        // Each crossing is put in the same way as a vertex of the dividing
                        // polyline, which is changed in place and not cloned.
                        Teigha.Geometry.Point3d pOnL = l.GetClosestPointTo(new Teigha.Geometry.Point3d(item.x, item.y, item.ZCoordinate), false);
                        double mid1 = l.GetParameterAtPoint(pOnL);
                        if (Math.Floor(mid1) != mid1)
                        {
                            l.AddVertexAt((int)mid1 + 1, new Teigha.Geometry.Point2d(item.x, item.y), 0, 0, 0);
                        }
                    }

                    Teigha.Geometry.Point3d p0 = new Teigha.Geometry.Point3d(listPnt[0].x, listPnt[0].y, listPnt[0].ZCoordinate);
                    Teigha.Geometry.Point3d p1 = new Teigha.Geometry.Point3d(listPnt[1].x, listPnt[1].y, listPnt[1].ZCoordinate);
                    // These min and max along the dividing polyline are overwritten below, so only
                    // parameters on the outline decide the split.
                    p0 = l.GetClosestPointTo(new Teigha.Geometry.Point3d(p0.X, p0.Y, p0.Z), false);
                    double mid = l.GetParameterAtPoint(p0);
                    p1 = l.GetClosestPointTo(new Teigha.Geometry.Point3d(p1.X, p1.Y, p1.Z), false);
                    double mid2 = l.GetParameterAtPoint(p1);
                    double min = Math.Min(mid, mid2);
                    double max = Math.Max(mid, mid2);
                    Teigha.Geometry.Point3d p2 = pl.GetClosestPointTo(p0, false);
                    mid = pl.GetParameterAtPoint(p2);
                    p2 = pl.GetClosestPointTo(p1, false);
                    mid2 = pl.GetParameterAtPoint(p2);
                    min = Math.Min(mid, mid2);
                    max = Math.Max(mid, mid2);
                    // Each crossing is now a vertex of the outline, so Floor turns its parameter
                    // into that vertex's index.
                    int midInt1 = (int)Math.Floor(min);
                    int maxInt1 = (int)Math.Floor(max);
                    try
                    {
                        // The first part runs from the lower index to the higher one, the second
                        // from the higher back to the lower, so the two parts lie on opposite
                        // sides of the dividing line.
                        pl2 = TrimPolylineBetween(pl, midInt1, maxInt1, l);
                        pl2.ConstantWidth = 0.01;
                        pl2.Closed = true;
                        listPl.Add(pl2);
                        // The dividing polyline is reversed between the two trims, so it runs the
                        // other way for the second, complementary part; a Teigha exception in
                        // either trim is swallowed and leaves zero or one part in the list.
                        l.ReverseCurve();
                        pl3 = TrimPolylineBetween(pl, maxInt1, midInt1, l);
                        pl3.ConstantWidth = 0.01;
                        pl3.Closed = true;
                        listPl.Add(pl3);
                    }
                    catch (Teigha.Runtime.Exception) { }
                }
            }
            finally
            {
                // tempPl refers to the clone, so the working copy is disposed on every path while
                // the caller's outline and the returned parts are not.
                if (tempPl != null)
                    tempPl.Dispose();
            }
            return listPl;
        }

        /// <summary>
        /// Get the intersections by line
        /// </summary>
        public static List<ModelPoint> getIntersections(this Teigha.DatabaseServices.Polyline pl, Teigha.DatabaseServices.Line l, bool extendArgument = true)
        {
            Teigha.Geometry.Point3dCollection v = new Teigha.Geometry.Point3dCollection();
            if (extendArgument)
                pl.IntersectWith(l, Teigha.DatabaseServices.Intersect.ExtendArgument, v, IntPtr.Zero, IntPtr.Zero);
            else
                pl.IntersectWith(l, Teigha.DatabaseServices.Intersect.OnBothOperands, v, IntPtr.Zero, IntPtr.Zero);
            // The collection is replaced by the globalized points before conversion, so callers
            // get those coordinates.
            v = pl.globalizeIntersections(v);
            List<ModelPoint> ints = new List<ModelPoint>();
            foreach (Teigha.Geometry.Point3d item in v)
            {
                Teigha.Geometry.Point3d pnt = item;
                // Only X and Y are kept, so the elevation of each intersection is dropped.
                ModelPoint item2 = new ModelPoint(pnt.X, pnt.Y);
                ints.Add(item2);
            }

            return ints;
        }

        /// <summary>
        /// Get the intersections by polyline
        /// </summary>
        public static List<ModelPoint> getIntersections(this Teigha.DatabaseServices.Polyline pl, Teigha.DatabaseServices.Polyline l, bool extendArgument = true)
        {
            Teigha.Geometry.Point3dCollection v = new Teigha.Geometry.Point3dCollection();
            if (extendArgument)
                pl.IntersectWith(l, Teigha.DatabaseServices.Intersect.ExtendArgument, v, IntPtr.Zero, IntPtr.Zero);
            else
                pl.IntersectWith(l, Teigha.DatabaseServices.Intersect.OnBothOperands, v, IntPtr.Zero, IntPtr.Zero);
            // Unlike the line overload, the points converted below come from v, not from the
            // globalized collection.
            Teigha.Geometry.Point3dCollection global = pl.globalizeIntersections(v);
            List<ModelPoint> ints = new List<ModelPoint>();
            foreach (Teigha.Geometry.Point3d item in v)
            {
                Teigha.Geometry.Point3d pnt = item;
                ModelPoint item2 = new ModelPoint(pnt.X, pnt.Y);
                ints.Add(item2);
            }

            return ints;
        }



        /// <summary>
        /// Get autocad polyline with the given parameters
        /// </summary>
        /// <returns>The polyline</returns>
        public static Teigha.DatabaseServices.Polyline getPolyline(this SP_Polyline spl, bool closed)
        {
            Teigha.DatabaseServices.Polyline pl = new Teigha.DatabaseServices.Polyline();
            for (int c = 0; c < spl.vertices.Count; c += 1)
            {
                Teigha.Geometry.Point2d pnt = spl.vertices[c].toPoint2D();
                // bulgeList is indexed in step with pointsList and must hold at least as many
                // entries, otherwise the indexer throws.
                double b = spl.bulges[c];
                pl.AddVertexAt(pl.NumberOfVertices, pnt, b, 0, 0);
            }
            // The returned polyline is a clone, and the one filled above is not disposed.
            pl = pl.Clone() as Teigha.DatabaseServices.Polyline;
            pl.Closed = closed;
            return pl;
        }
    }
}
