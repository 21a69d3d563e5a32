/*
 * Provides static 2D geometry helpers on Teigha polylines, lines and arcs: collecting crossings,
 * reading vertices with bulges, splitting a polygon by a line or polyline, building rectangles and
 * centroids, and laying a grid of sheets over a boundary polygon. The crossing helpers either pass
 * IntersectWith results through removeDuplicates into ModelPoint lists or return raw
 * Point3dCollections. The two divideIntoPolygons overloads chain these helpers with
 * getPntCollection, getIndex and getPolyline; the line overload then narrows its pieces with
 * performBoolIntersect regions. The sheet routines walk rectangles row by row from the top-left
 * corner of an extent and keep the cells whose centre lies in the boundary or whose outline
 * crosses it. The methods shown hold no fields, so calls share only their arguments and the
 * working database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models;
using Oda = Teigha;
using Rt = Teigha.Runtime;
using Gem = Teigha.Geometry;
using Db = Teigha.DatabaseServices;
using Carto = CYLAVIO.Models.Carto;

namespace CYLAVIO
{
    public partial class GEOM
    {
        public GEOM()
        {
            
        }
        /// <summary>
        /// Intersect.ExtendArgument treats the argument line l as infinite while pl keeps its own
        /// extent. A short line from (0,0) to (1,0) against a square spanning x 5..10 and y -1..1
        /// therefore still yields (5,0) and (10,0). Points are passed through removeDuplicates, and
        /// the Z values are dropped.
        /// </summary>
        public static List<ModelPoint> getIntersections(Db.Polyline pl, Db.Line l)
        {
            Gem.Point3dCollection int_pnts = new Gem.Point3dCollection();
            pl.IntersectWith(l, Db.Intersect.ExtendArgument, int_pnts, IntPtr.Zero, IntPtr.Zero);
            int_pnts = GEOM.removeDuplicates(int_pnts);
            List<ModelPoint> intersections = new List<ModelPoint>();
            foreach (Gem.Point3d pnt in int_pnts)
            {
                intersections.Add(new ModelPoint(pnt.X, pnt.Y));
            }
            return intersections;
        }
        /// <summary>
        /// With extendArgument false, OnBothOperands keeps only points lying on both polylines as
        /// drawn. The default true extends the argument polyline l, as in the line overload.
        /// </summary>
        public static List<ModelPoint> getIntersections(Db.Polyline pl, Db.Polyline l, bool extendArgument=true)
        {
            Gem.Point3dCollection int_pnts = new Gem.Point3dCollection();
            if (extendArgument)
                pl.IntersectWith(l, Db.Intersect.ExtendArgument, int_pnts, IntPtr.Zero, IntPtr.Zero);
            else
                pl.IntersectWith(l, Db.Intersect.OnBothOperands, int_pnts, IntPtr.Zero, IntPtr.Zero);

            int_pnts = GEOM.removeDuplicates(int_pnts);
            List<ModelPoint> intersections = new List<ModelPoint>();
            foreach (Gem.Point3d pnt in int_pnts)
            {
                intersections.Add(new ModelPoint(pnt.X, pnt.Y));
            }
            return intersections;
        }
        /// <summary>
        /// Returns the raw IntersectWith result on both operands without removing duplicates, so
        /// the point order is whatever IntersectWith produced; divideIntoPolygons(pl, Polyline)
        /// indexes this collection directly.
        /// </summary>
        public static Gem.Point3dCollection getIntersectionPoints3d(Db.Polyline pl, Db.Polyline l)
        {
            Gem.Point3dCollection int_pnts = new Gem.Point3dCollection();
            pl.IntersectWith(l, Db.Intersect.OnBothOperands, int_pnts, IntPtr.Zero, IntPtr.Zero);
            return int_pnts;
        }
        /// <summary>
        /// Only crossings on non-parallel segment pairs are kept. A crossing at parameter 0 on either
        /// polyline is skipped. The point is recomputed from the two segment directions and kept
        /// only when it lies within the segment of pl1 and is a real number.
        /// </summary>
        public static Gem.Point3dCollection IntersectPolylineWithPolyline(Db.Polyline pl1, Db.Polyline pl2)
        {
            Gem.Point3dCollection int_pnts = new Gem.Point3dCollection();

            Gem.Point3dCollection int_pnts1 = new Gem.Point3dCollection();
            // Raw crossings are gathered first; each one is then re-derived from the two segments
            // that contain it before it is kept.
            pl1.IntersectWith(pl2, Db.Intersect.OnBothOperands, int_pnts1, IntPtr.Zero, IntPtr.Zero);

            foreach (Gem.Point3d pnt in int_pnts1)
            {
                // getParameter returns 0.0 both at the first vertex and when the point cannot be
                // located, so the check below drops both kinds of point.
                double Pt1 = GEOM.getParameter(pnt, pl1);
                double Pt2 = GEOM.getParameter(pnt, pl2);
                if (Pt1 == 0.0 || Pt2 == 0.0)
                    continue;
                // The whole part of a polyline parameter is the segment index; parameter 2.4 lies
                // on segment 2, which runs from vertex 2 to vertex 3.
                int SegIndex1 = (int)Math.Floor(Pt1);
                int SegIndex2 = (int)Math.Floor(Pt2);

                Gem.LineSegment2d seg1 = pl1.GetLineSegment2dAt(SegIndex1);
                Gem.LineSegment2d seg2 = pl2.GetLineSegment2dAt(SegIndex2);

                double x1 = seg1.StartPoint.X;
                double y1 = seg1.StartPoint.Y;
                double x2 = seg1.EndPoint.X;
                double y2 = seg1.EndPoint.Y;

                Gem.Point3d p1 = new Gem.Point3d(x1, y1, 0.0);
                Gem.Point3d p2 = new Gem.Point3d(x2, y2, 0.0);
                // Temporary Line objects at Z 0 wrap the segment ends, so the direction vectors
                // below ignore elevation.
                Db.Line l1 = new Db.Line(p1, p2);

                double x3 = seg2.StartPoint.X;
                double y3 = seg2.StartPoint.Y;
                double x4 = seg2.EndPoint.X;
                double y4 = seg2.EndPoint.Y;

                Gem.Point3d p3 = new Gem.Point3d(x3, y3, 0.0);
                Gem.Point3d p4 = new Gem.Point3d(x4, y4, 0.0);
                Db.Line l2 = new Db.Line(p3, p4);

                Gem.Vector2d va = new Gem.Vector2d(l1.EndPoint.X - l1.StartPoint.X, l1.EndPoint.Y - l1.StartPoint.Y);
                Gem.Vector2d vb = new Gem.Vector2d(l2.EndPoint.X - l2.StartPoint.X, l2.EndPoint.Y - l2.StartPoint.Y);
                // IsParallelTo uses the default tolerance; parallel or overlapping segments give a
                // zero cross product, which would make the division in findIntersection
                // meaningless.
                bool IsParallel = va.IsParallelTo(vb);

                if (IsParallel == false)
                {
                    Gem.Point2d sp1 = new Gem.Point2d(l1.StartPoint.X, l1.StartPoint.Y);
                    Gem.Point2d sp2 = new Gem.Point2d(l2.StartPoint.X, l2.StartPoint.Y);

                    Gem.Point2d ep1 = new Gem.Point2d(l1.EndPoint.X, l1.EndPoint.Y);
                    Gem.Point2d ep2 = new Gem.Point2d(l2.EndPoint.X, l2.EndPoint.Y);
                    // Re-solves the crossing as the meeting point of the infinite line through
                    // seg1 and the infinite line through seg2.
                    Gem.Point2d midPt= GEOM.findIntersection(sp1, va, sp2, vb);
                    // Only the extent of pl1's segment is checked, and only along its direction;
                    // the other segment's extent is not tested here.
                    if (GEOM.PointInSegment(midPt, ep1, sp1))
                    {
                        // The NaN check covers a 0/0 division that can remain in near-degenerate
                        // cases still accepted by the parallel tolerance.
                        if (!double.IsNaN(midPt.X) && !double.IsNaN(midPt.Y))
                        {
                            int_pnts.Add(new Gem.Point3d(midPt.X,midPt.Y,0.0));
                        }
                    }
                }
            }
            return int_pnts;
        }
        /// <summary>
        /// Solves p1 + t·v1 = p2 + s·v2 for t using 2D cross products: t = (v × v2) / (v1 × v2),
        /// where v = p2 − p1. Example: p1 (0,0), v1 (2,0), p2 (1,-1), v2 (0,2) gives v (1,-1),
        /// denominator 4, numerator 2, t 0.5, result (1,0). Parallel vectors give a zero
        /// denominator and an infinite or NaN result.
        /// </summary>
        public static Gem.Point2d findIntersection(Gem.Point2d p1, Gem.Vector2d v1, Gem.Point2d p2, Gem.Vector2d v2)
        {

            Gem.Point2d result = new Gem.Point2d();
	
            Gem.Vector2d v = p2 - p1;
            double denominator = GEOM.CrossProduct(v1, v2);
            double t = GEOM.CrossProduct(v, v2) / denominator;

            result= p1+ t*v1;
            return result;
            
        }

        /// <summary>
        /// This is the Z component of the 3D cross product: (1,0)×(0,1) = 1. It is positive when v
        /// turns counter-clockwise from u and zero when the vectors are parallel.
        /// </summary>
        public static double CrossProduct(Gem.Vector2d u, Gem.Vector2d v)
        {
            return (u.X * v.Y) - (u.Y * v.X);
        }

        /// <summary>
        /// Projects p onto the direction start→end and accepts 0 ≤ dot ≤ |end−start|², with both
        /// ends inclusive. It does not measure distance from the line: with start (0,0) and end
        /// (4,0), the point (2,3) gives dot 8 ≤ 16 and passes. Callers pass points already computed
        /// on the segment's line.
        /// </summary>
        public static bool PointInSegment(Gem.Point2d p, Gem.Point2d start, Gem.Point2d end)
        {
            Gem.Vector2d sep = end - start;
            Gem.Vector2d dp = p - start;
            double dot = sep.DotProduct(dp);
            if (dot < 0)
            {
                return false;
            }
         
            double dotSp = sep.DotProduct(sep);

            if (dot > dotSp)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns 0.0 for a polyline with no vertices and when GetParameterAtPoint throws a Teigha
        /// runtime exception, for instance for a point not on the curve. Callers cannot tell either
        /// case from a point at the first vertex.
        /// </summary>
        public static double getParameter(Gem.Point3d p,Db.Polyline pl)
        {
            double retVal = 0.0;
            try
            {
                if (pl.NumberOfVertices == 0)
                    retVal = 0.0;
                else
                    retVal =pl.GetParameterAtPoint(p);
            }
            catch (Rt.Exception)
            {
                
            }
            return retVal;
        }
        /// <summary>
        /// Each getNearestPoint overload passes extend false, so the result is clamped to the curve
        /// as drawn and never lies on an extension.
        /// </summary>
        public static Gem.Point3d getNearestPoint(Db.Arc c, Gem.Point3d pt)
        {
            return c.GetClosestPointTo(pt, false);
        }
        public static Gem.Point3d getNearestPoint(Db.Polyline c, Gem.Point3d pt)
        {
            return c.GetClosestPointTo(pt, false);
        }
        public static Gem.Point3d getNearestPoint(Db.Line c, Gem.Point3d pt)
        {
            return c.GetClosestPointTo(pt, false);
        }
        /// <summary>
        /// Same filter as for two polylines: only crossings on segments not parallel to l2 are kept.
        /// Points whose parameter cannot be found are dropped.
        /// </summary>
        public static Gem.Point3dCollection IntersectPolylineWithLine(Db.Polyline pl, Db.Line l2)
        {
            Gem.Point3dCollection int_pnts = new Gem.Point3dCollection();

            Gem.Point3dCollection int_pnts1 = new Gem.Point3dCollection();
            // The line is not extended here, unlike getIntersections, so only crossings within
            // both the polyline and the line segment are found.
            pl.IntersectWith(l2, Db.Intersect.OnBothOperands, int_pnts1, IntPtr.Zero, IntPtr.Zero);
            List<double> lPts = new List<double>();
            if (int_pnts1.Count > 0)
            {
                foreach (Gem.Point3d pnt in int_pnts1)
                {
                    try
                    {
                        // Points whose parameter lookup throws are skipped. A parameter of 0 is
                        // kept here, whereas the polyline-polyline variant skips it.
                        lPts.Add(pl.GetParameterAtPoint(pnt));
                    }
                    catch (Rt.Exception)
                    {

                    }
                }
            }

            foreach (double d in lPts)
            {
                // The floor of the parameter gives the segment index, as in the polyline variant.
                int SegIndex1 = (int)Math.Floor(d);


                Gem.LineSegment2d seg1 = pl.GetLineSegment2dAt(SegIndex1);

                double x1 = seg1.StartPoint.X;
                double y1 = seg1.StartPoint.Y;
                double x2 = seg1.EndPoint.X;
                double y2 = seg1.EndPoint.Y;

                Gem.Point3d p1 = new Gem.Point3d(x1, y1, 0.0);
                Gem.Point3d p2 = new Gem.Point3d(x2, y2, 0.0);
                Db.Line l1 = new Db.Line(p1, p2);

                // Delta is EndPoint − StartPoint, so v1 and v2 are the segment and line directions
                // projected to XY.
                Gem.Vector3d va = l1.Delta;
                Gem.Vector3d vb = l2.Delta;
                Gem.Vector2d v1 = new Gem.Vector2d(va.X, va.Y);
                Gem.Vector2d v2 = new Gem.Vector2d(vb.X, vb.Y);
                bool IsParallel = v1.IsParallelTo(v2);
                if (IsParallel == false)
                {
                    Gem.Point2d ext11 = new Gem.Point2d(l1.EndPoint.X, l1.EndPoint.Y);
                    Gem.Point2d ext12 = new Gem.Point2d(l1.StartPoint.X, l1.StartPoint.Y);

                    Gem.Point2d ext21 = new Gem.Point2d(l2.EndPoint.X, l2.EndPoint.Y);
                    Gem.Point2d ext22 = new Gem.Point2d(l2.StartPoint.X, l2.StartPoint.Y);
                    // Both rays start at a start point (ext12 on the segment, ext22 on l2),
                    // matching the p1/p2 convention of findIntersection.
                    Gem.Point2d midPt = GEOM.findIntersection(ext12, v1, ext22, v2);
                    // The segment is passed end-to-start; PointInSegment accepts the same closed
                    // range in either direction.
                    if (GEOM.PointInSegment(midPt, ext11, ext12))
                    {
                        if (!double.IsNaN(midPt.X) && !double.IsNaN(midPt.Y))
                        {
                            int_pnts.Add(new Gem.Point3d(midPt.X, midPt.Y, 0.0));
                        }
                    }
                }
            }
            
            return int_pnts;
        }
        /// <summary>
        /// Reads every vertex in order and stores its bulge in the ModelPoint's Z. getPolyline
        /// reads Z back as the bulge, so a round trip keeps arc segments; a semicircular segment
        /// comes back with Z 1.
        /// </summary>
        public static List<ModelPoint> getPntCollection(Db.Polyline pl)
        {
            List<ModelPoint> colPts = new List<ModelPoint>();
	        for(int i =0 ; i< pl.NumberOfVertices; i+=1)
	        {
                Gem.Point2d pt = pl.GetPoint2dAt(i);
                ModelPoint pp =new ModelPoint(pt.X,pt.Y);
                pp.setZ( pl.GetBulgeAt(i));
		        colPts.Add(pp);
	        }
	        return colPts;
        	
        }
        /// <summary>
        /// Snaps p onto the polyline (not extended) and floors the parameter, giving the index of
        /// the segment that holds p, for example parameter 3.7 gives 3. A point off the curve maps
        /// to the segment nearest to it.
        /// </summary>
        public static int getIndex(Db.Polyline pl, ModelPoint p)
        {
            
            Gem.Point3d pnt = pl.GetClosestPointTo(new Gem.Point3d(p.x, p.y,p.Z),false);
            double parameter= pl.GetParameterAtPoint(pnt);


	        return (int)Math.Floor(parameter);
        }
        public static List<Db.Polyline> divideIntoPolygons(Db.Polyline pl1, Db.Line l)
        {
            
            List<ModelPoint> tempItems = new List<ModelPoint>();
            List<ModelPoint> intersecPts = new List<ModelPoint>();
            List<Db.Polyline> retPoly = new List<Db.Polyline>();



            // All vertex removal happens on a clone, so the caller's polyline is left unchanged.
            Db.Polyline pl = pl1.Clone() as Db.Polyline;

	        //Get all the intersection points
            intersecPts = GEOM.getIntersections(pl, l);
	        //remove each points from the polyline
	        foreach (ModelPoint p in intersecPts)
	        {
                Gem.Point3d pt = pl.GetClosestPointTo(new Gem.Point3d(p.x, p.y, p.Z),false);
                double parameter = pl.GetParameterAtPoint(pt);
                // A whole-number parameter means the crossing lies exactly on a vertex (2.0 is
                // vertex 2). Only those crossings remove a vertex from the clone; crossings in
                // mid-segment leave the vertex list as it was.
                if((int)Math.Floor(parameter)==parameter)
                {
                    
                    Db.Polyline po= GEOM.RemoveVertexAt(pl, new Gem.Point3d(p.x, p.y, 0.0));
                }
	        }
           
	        // Vertices are read after the removals, so the indices from getIndex and the ceilings
	        // below refer to the same vertex list.
	        tempItems= GEOM.getPntCollection(pl);
            List<Db.Polyline> retPolyGons = new List<Db.Polyline>();
            List<Db.Polyline> retPolyGons1 = new List<Db.Polyline>();
	        // Crossings are taken in consecutive pairs (0,1), (2,3) and so on, each pair forming
	        // one cut. Integer division ignores an odd last crossing: 5 crossings give 2 cuts.
	        for(int i= 0; i< intersecPts.Count/2; i+=1)
	        {
		        List<ModelPoint> tmpPts =new List<ModelPoint>();
		        List<ModelPoint> tmpPts1 =new List<ModelPoint>();


		        Gem.Point3d pi = new Gem.Point3d(intersecPts[i*2].x, intersecPts[i*2].y, intersecPts[i*2].Z);
		        pi = pl.GetClosestPointTo(pi,false);
		        double distance = pl.GetParameterAtPoint(pi); 
		        // The ceiling of the parameter is the first vertex after the crossing: 1.3 gives
		        // 2, and a crossing exactly on vertex 2 also gives 2.
		        int index1 =(int) Math.Ceiling(distance);
		
		        pi = new Gem.Point3d(intersecPts[i*2 +1].x, intersecPts[i*2 +1].y, intersecPts[i*2 +1].Z);
		        pi = pl.GetClosestPointTo(pi,false);
		        distance= pl.GetParameterAtPoint(pi);
		        int index2 = (int)Math.Ceiling(distance);

		        int beginIndex;
		        int endIndex;


		        // beginIndex is always the larger of the two vertex indices and endIndex the
		        // smaller, whatever order the crossings came in.
		        if(index1>index2)
		        {
			        beginIndex= index1;
			        endIndex= index2;
		        }
		        else
		        {
			        endIndex= index1;
			        beginIndex= index2;
		        }


		        // tmpPts starts with the vertices at the start of the two crossing segments, then
		        // takes the vertices lying between the two cuts. With 6 vertices and crossings at
		        // parameters 1.5 and 4.2: endIndex 2, beginIndex 5, getIndex values 1 and 4, so
		        // tmpPts is vertices 4,1,2,3,4.
		        if(endIndex > 0)
		        {
			        tmpPts.Add(tempItems[GEOM.getIndex(pl, intersecPts[i*2+1])]);
			        tmpPts.Add(tempItems[GEOM.getIndex(pl, intersecPts[i*2])]);
			        for(int j =endIndex; j <beginIndex; j+=1)
				        tmpPts.Add(tempItems[j]);
		        }
		        else
		        {
			        tmpPts.Add(tempItems[GEOM.getIndex(pl, intersecPts[i*2+1])]);
			        for(int j =endIndex; j <beginIndex; j+=1)
				        tmpPts.Add(tempItems[j]);
			        tmpPts.Add(tempItems[GEOM.getIndex(pl, intersecPts[i*2])]);
		        }
		        // tmpPts1 is the other side: vertices from beginIndex to the end, wrapping round
		        // to those before endIndex. In the example above it becomes vertices 1,4,5,0,1.
		        if(endIndex > 0)
		        {
			        tmpPts1.Add(tempItems[GEOM.getIndex(pl, intersecPts[i*2])]);
			        tmpPts1.Add(tempItems[GEOM.getIndex(pl, intersecPts[i*2+1])]);
			        for(int j = beginIndex; j < tempItems.Count; j+=1)
				        tmpPts1.Add(tempItems[j]);
			        for(int j =0; j < endIndex; j+=1)
				        tmpPts1.Add(tempItems[j]);
		        }
		        else
		        {
			        tmpPts1.Add(tempItems[GEOM.getIndex(pl, intersecPts[i*2])]);
			        for(int j = beginIndex; j < tempItems.Count; j+=1)
				        tmpPts1.Add(tempItems[j]);
			        for(int j=0; j < endIndex; j+=1)
				        tmpPts1.Add(tempItems[j]);
			        tmpPts1.Add(tempItems[GEOM.getIndex(pl, intersecPts[i*2+1])]);
		        }

                // Both lists become closed polylines with their stored bulges; colour 1 marks one
                // side of each cut and colour 2 the other.
                Db.Polyline pl2 = GEOM.getPolyline(tmpPts);
                Db.Polyline pl3 = GEOM.getPolyline(tmpPts1);
                pl2.ColorIndex = 1;
                pl3.ColorIndex = 2;
                retPolyGons.Add(pl2);
                retPolyGons1.Add(pl3);
            }
            // Within each side, every piece is narrowed by Boolean intersection with the other
            // pieces of that side before the two sides are joined into one list.
            List<Db.Polyline> polys1 = GEOM.performBoolIntersect(retPolyGons, 1);
            List<Db.Polyline> polys2 = GEOM.performBoolIntersect(retPolyGons1, 2);
            retPoly = polys1.Concat(polys2).ToList();
            return retPoly;
        }

        /// <summary>
        /// Adds the points in list order, with Z as the bulge and zero widths, then closes the
        /// polyline. An empty list gives a closed polyline with no vertices.
        /// </summary>
        public static Db.Polyline getPolyline(List<ModelPoint> pnts)
        {
            int i = 0;
            Db.Polyline pl = new Db.Polyline();
            foreach (ModelPoint p in pnts)
            {
                pl.AddVertexAt(i, new Gem.Point2d(p.x, p.y), p.Z, 0, 0);
                i += 1;
            }
            pl.Closed = true;
            return pl;
        }
        
        /// <summary>
        /// For an arc, bulge = tan(sweep / 4), so a semicircle (sweep π) gives 1. When StartAngle
        /// &gt; EndAngle the arc wraps through angle 0, so start is shifted down by 2π: start 350°
        /// and end 10° become −10° and 10°, a 20° sweep, bulge tan 5° ≈ 0.0875. clockwise negates
        /// the bulge; any curve that is not an Arc gives 0.
        /// </summary>
        public static double BulgeFromCurve(Db.Curve cv, bool clockwise)
        {
            // bulge is 0 if cv is a line
            double bulge = 0.0;

            Db.Arc arc = cv as Db.Arc;
            if (arc != null)
            {
                double start =0.0;

                if (arc.StartAngle > arc.EndAngle)
                    start = arc.StartAngle -2.0 * Math.PI;
                else start = arc.StartAngle;

                bulge = Math.Tan(((arc.EndAngle - start) / 4.0));
                if (clockwise)
                    bulge = -bulge;
                
            }
         
            return bulge;
        }
        /// <summary>
        /// For each polyline i, its shape is intersected in turn with every other polyline j, and
        /// each result replaces pl, so later steps narrow the already narrowed shape. When an
        /// intersection explodes to nothing, pl keeps its previous shape. The output has one
        /// polyline per input, in input order; a single-item list is returned unchanged.
        /// </summary>
        public static List<Db.Polyline> performBoolIntersect(List<Db.Polyline> pls,int colorIndex)
        {
            List<Db.Polyline> polys = new List<Db.Polyline>();
            for (int i = 0; i < pls.Count; i++)
            {
	            Db.Polyline pl=pls[i];
	            for(int j=  0; j< pls.Count; j++)
	            {
                    Db.DBObjectCollection curvesList = new Db.DBObjectCollection();
                    int count1 = curvesList.Add(pl);

                    if (i == j)
                        continue;
                    Db.DBObjectCollection curvesList1 = new Db.DBObjectCollection();
                    int count2 = curvesList1.Add(pls[j]);

                    // Each closed polyline becomes a region; only the first region created from
                    // each is used.
                    Db.DBObjectCollection regionCol1 = Db.Region.CreateFromCurves(curvesList);
                    Db.DBObjectCollection regionCol2 = Db.Region.CreateFromCurves(curvesList1);
                    Db.Region rC1 = (Db.Region)regionCol1[0];
                    Db.Region rC2 = (Db.Region)regionCol2[0];
                    // BooleanOperation changes rC1 in place to the shared area, which is then
                    // exploded so its first curve can be cast to a polyline.
                    rC1.BooleanOperation(Db.BooleanOperationType.BoolIntersect, rC2);
                    Db.DBObjectCollection rgns = new Db.DBObjectCollection();
                    rC1.Explode(rgns);
                    if (rgns.Count > 0)
                    {
                        pl = (Db.Polyline)rgns[0];
                        pl.ColorIndex = colorIndex;
        
                    }

	            }
                
                polys.Add(pl);
            }
            return polys;
        }
        /// <summary>
        /// Returns two closed polylines only when exactly two distinct crossings are found, and an
        /// empty list otherwise. Both outlines share the run of l between the crossings and differ
        /// in which of pl's vertices are attached.
        /// </summary>
        public static List<Db.Polyline> divideIntoPolygons(Db.Polyline pl,Db.Polyline l)
        {
            List<ModelPoint> tempItems = new List<ModelPoint>();
            List<ModelPoint> intersecPts = new List<ModelPoint>();
            List<Db.Polyline> retPolyGons = new List<Db.Polyline>();



	        //Get all the intersection points
            intersecPts = GEOM.getIntersections(pl, l,false);
            // The deduplicated list only sets the count check; the raw points c1 supply the
            // coordinates and parameters used below.
            Gem.Point3dCollection c1 = GEOM.getIntersectionPoints3d(pl, l);
            tempItems = GEOM.getPntCollection(pl);

            Db.Polyline pl2 = new Db.Polyline();
            Db.Polyline pl3 = new Db.Polyline();
            LinkedList<Gem.Point2d> d1 = new LinkedList<Gem.Point2d>();
            LinkedList<Gem.Point2d> d2 = new LinkedList<Gem.Point2d>();
            if (intersecPts.Count == 2)
            {
                // Parameters are measured along the cutting polyline l; start and end are their
                // minimum and maximum.
                double p1 = l.GetParameterAtPoint(c1[1]);
                double p2 = l.GetParameterAtPoint(c1[0]);

                double start = Math.Min(p1, p2);
                double end = Math.Max(p1, p2);

                Gem.Point2d p;
                Gem.Point2d pl1;
                // Traced through the comparisons, p is the crossing with the larger parameter on l
                // and pl1 the one with the smaller. When the two parameters are equal, p takes
                // c1[0] and pl1 takes c1[1].
                if (start != p1)
                    p = new Gem.Point2d(c1[1].X, c1[1].Y);
                else
                    p = new Gem.Point2d(c1[0].X, c1[0].Y);
                if (end != p1)
                    pl1 = new Gem.Point2d(c1[1].X, c1[1].Y);
                else
                    pl1 = new Gem.Point2d(c1[0].X, c1[0].Y);

                LinkedListNode<Gem.Point2d> n1 =d1.AddLast(p);
                LinkedListNode<Gem.Point2d> n2=d2.AddLast(p);
		       
		        // Ceilings pick the vertices of l lying strictly between the crossings: parameters
		        // 0.4 and 2.6 give vertices 1 and 2. They are appended in increasing index order
		        // between p and pl1 in both chains.
		        int endInd = (int)Math.Ceiling(start);
                int newStart = (int)Math.Ceiling(end);
		        for (int j= endInd; j< newStart  ; j+=1)
		        {
                    LinkedListNode<Gem.Point2d> n11= d1.AddLast(l.GetPoint2dAt(j));
                    LinkedListNode<Gem.Point2d> n22 = d2.AddLast(l.GetPoint2dAt(j));
		        }
		        LinkedListNode<Gem.Point2d> n111 = d1.AddLast(pl1);
		        LinkedListNode<Gem.Point2d> n222 = d2.AddLast(pl1);

                // The same ceiling rule is applied to the crossing parameters on pl to find its
                // vertices between the two crossings.
                p1 = pl.GetParameterAtPoint(c1[1]);
                p2 = pl.GetParameterAtPoint(c1[0]);
                start = Math.Min(p1, p2);
                end = Math.Max(p1, p2);
                endInd = (int)Math.Ceiling(start);
                newStart = (int)Math.Ceiling(end);

                if (endInd <= newStart)
                {
                    // mumu is pl's first vertex after the lower crossing. isFar is true when mumu
                    // is nearer pl1 than p, and it decides whether pl's vertices are attached
                    // after pl1 (AddLast) or before p (AddFirst). AddFirst inside a rising loop
                    // stores the vertices in descending order.
                    Gem.Point2d mumu = pl.GetPoint2dAt(endInd);
                    bool isFar = mumu.GetDistanceTo(p) > mumu.GetDistanceTo(pl1);
                    // pl's vertices between the crossings go into d1. For a 4-vertex square cut at
                    // parameters 0.5 and 2.5, endInd is 1 and newStart is 3, so d1 gets vertices 1
                    // and 2.
                    for (int j = endInd; j < newStart; j += 1)
                    {
                        if (isFar)
                            d1.AddLast(pl.GetPoint2dAt(j));
                        else
                            d1.AddFirst(pl.GetPoint2dAt(j));
                    }
                    // The remaining vertices, from newStart to the last and then 0 to endInd−1, go
                    // into d2 at the end opposite to d1's choice; in the square example d2 gets
                    // vertices 3 and 0.
                    for (int j = newStart; j < pl.NumberOfVertices; j += 1)
                    {
                        if (!isFar)
                            d2.AddLast(pl.GetPoint2dAt(j));
                        else
                            d2.AddFirst(pl.GetPoint2dAt(j));
                    }
                    for (int j = 0; j < endInd; j += 1)
                    {
                        if (!isFar)
                            d2.AddLast(pl.GetPoint2dAt(j));
                        else
                            d2.AddFirst(pl.GetPoint2dAt(j));
                    }
                }
                else
                {
                    Gem.Point2d mumu = pl.GetPoint2dAt(endInd);
                    bool isFar = mumu.GetDistanceTo(p) > mumu.GetDistanceTo(pl1);
                    for (int j = endInd - 1; j >= 0; j -= 1)
                    {
                        if (isFar)
                            d1.AddLast(pl.GetPoint2dAt(j));
                        else
                            d1.AddFirst(pl.GetPoint2dAt(j));
                    }
                    for (int j = newStart; j > endInd; j -= 1)
                    {
                        if (isFar)
                            d1.AddLast(pl.GetPoint2dAt(j));
                        else
                            d1.AddFirst(pl.GetPoint2dAt(j));
                    }
                    for (int j = newStart; j < endInd; j += 1)
                    {
                        if (!isFar)
                            d2.AddLast(pl.GetPoint2dAt(j));
                        else
                            d2.AddFirst(pl.GetPoint2dAt(j));
                    }
                }

                // Vertices are added with bulge 0, so any arc segment of pl or l comes back as a
                // straight edge in both outlines.
                foreach (Gem.Point2d pnt in d1 )
		        {
			        pl2.AddVertexAt(pl2.NumberOfVertices, new Gem.Point2d(pnt.X, pnt.Y), 0.0, 0.0, 0.0);
		        }
                pl2.Closed = true;
                retPolyGons.Add(pl2);
                foreach (Gem.Point2d pnt in d2)
		        {
			        pl3.AddVertexAt(pl3.NumberOfVertices, new Gem.Point2d(pnt.X,pnt.Y), 0.0, 0.0, 0.0);
		        }
                pl3.Closed = true;
                retPolyGons.Add(pl3);
            }
            return retPolyGons;
        }

         /// <summary>
         /// Returns the largest multiple of interval that is strictly below val: val 34 with
         /// interval 10 gives 30, and val 30 steps down to 20.
         /// </summary>
         public static double getNearestToIntegerFloor(double val,double interval)
	    {
		    double result = 0.0;
            result = Math.Floor(val / interval) * interval;
            if (result == val)
                result -= interval;

		    return result;
	    }
         /// <summary>
         /// Returns the smallest multiple of interval that is strictly above val: 34 gives 40, and
         /// an exact multiple such as 30 steps up to 40.
         /// </summary>
         public static double getNearestToIntegerCieling(double val, double interval)
         {
             double result = 0.0;
             result = Math.Ceiling(val / interval) * interval;
             if (result == val)
                 result += interval;

             return result;
         }

        
         /// <summary>
         /// dAng is in radians measured counter-clockwise from +X: (1,1) with angle π/2 and
         /// distance 3 gives about (1,4).
         /// </summary>
         public static Gem.Point2d PolarPoints(Gem.Point2d pPt, double dAng, double dDist)
         {
             return new Gem.Point2d(pPt.X + dDist * Math.Cos(dAng), pPt.Y + dDist * Math.Sin(dAng));
         }
        
         /// <summary>
         /// The two segments meet only within both extents (OnBothOperands). When they do not
         /// cross, the default Point2d (the origin) is returned, which a caller cannot tell from a
         /// real crossing at (0,0). Only the first point is used, snapped onto l1.
         /// </summary>
         public static Gem.Point2d getIntersectionOfTwoLines(Gem.Point2d p1, Gem.Point2d p2, Gem.Point2d p3, Gem.Point2d p4)
        {

            Gem.Point2d midPt=new Gem.Point2d();
            // Line 1
            Db.Line l1 = new Db.Line(new Gem.Point3d(p1.X, p1.Y, 0.0), new Gem.Point3d(p2.X, p2.Y, 0.0));

            // Line 2
            Db.Line l2 = new Db.Line(new Gem.Point3d(p3.X, p3.Y, 0.0), new Gem.Point3d(p4.X, p4.Y, 0.0));

            Gem.Point3dCollection int_pnts = new Gem.Point3dCollection();
            l1.IntersectWith(l2, Db.Intersect.OnBothOperands, int_pnts, IntPtr.Zero, IntPtr.Zero);
            if (int_pnts.Count > 0)
            {
                Gem.Point3d m = l1.GetClosestPointTo(int_pnts[0], false);
                 midPt = new Gem.Point2d(m.X, m.Y);
            }

            // The two temporary lines are disposed before returning.
            l1.Dispose();
            l2.Dispose();
            return midPt;
        }

         /// <summary>
         /// The four corner helpers add or subtract half the width and height from the centre.
         /// Width 10, height 4 and centre (5,5) give lower-left (0,3) and upper-right (10,7); Z is
         /// always 0.
         /// </summary>
         public static Gem.Point3d getLowerLeftPoint(double width, double height, Gem.Point3d center)
         {
             double LowLX = center.X - (width / 2);
             double LowLY = center.Y - (height / 2);
             return new Gem.Point3d(LowLX, LowLY, 0.0);
         }
         public static Gem.Point3d getUpperRightPoint(double width, double height, Gem.Point3d center)
         {
             double RightX = center.X + (width / 2);
             double RightY = center.Y + (height / 2);
             return new Gem.Point3d(RightX, RightY, 0.0); 
         }
         public static Gem.Point3d getLowerRightPoint(double width, double height, Gem.Point3d center)
         {
             double RightX = center.X + (width / 2);
             double RightY = center.Y - (height / 2);
             return new Gem.Point3d(RightX, RightY, 0.0);
         }
         public static Gem.Point3d getUpperLeftPoint(double width,double height, Gem.Point3d center)
         {
             
             double LowLX = center.X - (width / 2);
             double LowLY = center.Y + (height / 2);
             return new Gem.Point3d(LowLX, LowLY, 0.0);
         }

         /// <summary>
         /// startpoint is the top-left corner: width runs along +X and length runs down −Y. Start
         /// (0,10), length 4 and width 6 give (0,10), (6,10), (6,6), (0,6). The sheet routines pass
         /// the sheet height as length.
         /// </summary>
         public static Db.Polyline getrectangle(double length, double width, Gem.Point2d startpoint)
         {
             Db.Polyline pl = new Db.Polyline();
             pl.AddVertexAt(0, startpoint, 0.0, 0, 0);
             pl.AddVertexAt(1, new Gem.Point2d(startpoint.X + width, startpoint.Y), 0, 0, 0);
             pl.AddVertexAt(2, new Gem.Point2d(startpoint.X + width, startpoint.Y - length), 0, 0, 0);
             pl.AddVertexAt(3, new Gem.Point2d(startpoint.X, startpoint.Y - length), 0, 0, 0);
             pl.Closed = true;
             return pl;
         }

         /// <summary>
         /// Returns the midpoint of the bounding box, which equals the centroid for any shape
         /// symmetric about its centre, such as the rectangles built here.
         /// </summary>
         public static Gem.Point2d getCenteroidOfRectangle(Db.Polyline rect)
         {
             Db.Extents3d ext = rect.GeometricExtents;
             double x = (ext.MaxPoint.X + ext.MinPoint.X)/2.0;
             double y = (ext.MaxPoint.Y + ext.MinPoint.Y)/2.0;
             return new Gem.Point2d(x, y);
         }

         /// <summary>
         /// Vertices go counter-clockwise from the minimum corner with no bulges.
         /// </summary>
         public static Db.Polyline getRectangleFromExtent(Db.Extents3d ext)
         {
             Db.Polyline rect = new Db.Polyline();
             rect.AddVertexAt(0, new Gem.Point2d(ext.MinPoint.X, ext.MinPoint.Y), 0.0, 0, 0);
             rect.AddVertexAt(1, new Gem.Point2d(ext.MaxPoint.X, ext.MinPoint.Y), 0, 0, 0);
             rect.AddVertexAt(2, new Gem.Point2d(ext.MaxPoint.X, ext.MaxPoint.Y), 0, 0, 0);
             rect.AddVertexAt(3, new Gem.Point2d(ext.MinPoint.X, ext.MaxPoint.Y), 0, 0, 0);
             rect.Closed = true;
             return rect;
         }
         public static Gem.Point2d GetPolyLineCentroid(Db.Polyline polyline)
         {
             // Get area
             double tempArea = polyline.Area;

             // declaring variables
             double xCoord = 0;
             double yCoord = 0;
             double cx;
             double cy;
             int lastIndex;

             // Get variables needed to work the centroid equation based on points of polyline
             for (int i = 0; i < polyline.NumberOfVertices - 1; i++)
             {
                 Gem.Point2d p1 = polyline.GetPoint2dAt(i);
                 double x1= p1.X;
                 double y1 = p1.Y;
                 Gem.Point2d p2= polyline.GetPoint2dAt(i+1);
                 double x2 = p2.X;
                 double y2 = p2.Y;
                 // Shoelace centroid terms: each edge adds (xi+xi+1)(xi·yi+1 − xi+1·yi). Bulges
                 // are ignored, so arc segments count as chords.
                 xCoord += (x1 + x2) * (x1 * y2 - x2 * y1);
                 yCoord += (y1 + y2) * (x1 * y2 - x2 * y1);
             }
             // Closing edge from the last vertex back to the first
             lastIndex = polyline.NumberOfVertices - 1;
             // The closing edge is always added whether or not the polyline is Closed. This
             // indexing needs at least one vertex.
             Gem.Point2d pLast = polyline.GetPoint2dAt(lastIndex);
             Gem.Point2d pFirst = polyline.GetPoint2dAt(0);
             double xl = pLast.X;
             double yl = pLast.Y;
             double xf = pFirst.X;
             double yf = pFirst.Y;
             xCoord += (xl + xf) * (xl * yf - xf * yl);
             yCoord += (yl + yf) * (xl * yf - xf * yl);

             // Calculate x and y centroid
             cx = xCoord / (6 * tempArea);
             // Dividing by 6·Area finishes the formula. Unit square (0,0),(1,0),(1,1),(0,1): the x
             // sum is 0+2+1+0 = 3 and the area is 1, so cx = 3/6 = 0.5, and cy = 0.5 likewise.
             cy = yCoord / (6 * tempArea);

             // return point
             return new Gem.Point2d(cx, cy);
         }

         /// <summary>
         /// Returns [rows, columns] of sheets needed to cover the tblr extent. One sheet covers the
         /// viewport size divided by maxPaperSize / vpScale in model units. With that ratio at 2
         /// and a 400×300 viewport, a sheet is 200×150; an extent 1000 wide and 400 tall needs
         /// ceil(5) = 5 columns and ceil(2.67) = 3 rows.
         /// </summary>
         public static int[] getRowsCols(Carto.TBLR tblr,double vpHeight, double vpWidth, double vpScale, Db.ObjectId polygonId)
         {
            int[] rowsCols = new int[2];
             Gem.Point3d LowerLeft= new Gem.Point3d();
             LowerLeft= new Gem.Point3d(tblr.left, tblr.bottom, 0.0);
             Gem.Point3d UpperRight= new Gem.Point3d();
             UpperRight= new Gem.Point3d(tblr.right, tblr.top, 0.0);

             
             // Get extent of MapArea based on active viewport 
             double designToModel=Carto.viewSheet.maxPaperSize/vpScale;

             double extWidth= vpWidth/designToModel;
             double extHeight = vpHeight / designToModel;


             // Despite its name this point is the top-left corner (left X, top Y); height and
             // width are therefore top−bottom and right−left.
             Gem.Point2d LowerRight = new Gem.Point2d(LowerLeft.X, UpperRight.Y);


             double height = LowerRight.Y - LowerLeft.Y;
             double width = UpperRight.X - LowerRight.X;

             // Calculate number of rows and columns from LowerLeft, UpperRight, width and height
             double numRows = Math.Ceiling(height / extHeight);
             double numCols = Math.Ceiling(width / extWidth);
             rowsCols[0] = (int)numRows;
             rowsCols[1] = (int)numCols;

             return rowsCols;
         }


         /// <summary>
         /// Covers the extent with width×height rectangles starting at the top-left corner
         /// (LowerLeft.X, UpperRight.Y). Only cells that touch the boundary polygon are kept. Kept
         /// sheets are numbered 0,1,2,… in row-major order, so the numbers skip no value even when
         /// cells are dropped.
         /// </summary>
         public static List<Carto.CartoSheet> getSheetPolygons(Gem.Point3d LowerLeft, Gem.Point3d UpperRight, double width, double height,Db.ObjectId polygonId)
         {
            List<Carto.CartoSheet> CartoSheetCollection = new List<Carto.CartoSheet>();
             Gem.Point2d LowerRight= new Gem.Point2d(LowerLeft.X, UpperRight.Y);

             double height1= LowerRight.Y - LowerLeft.Y;
             double width1 = UpperRight.X - LowerRight.X;

             double numRows = Math.Ceiling(height1 / height);
             double numCols = Math.Ceiling(width1 / width);

             double k = 0;
             double text = 50;
             
             Db.Database db1 = Db.HostApplicationServices.WorkingDatabase;
             // Get Polygon


             using (Db.Polyline pg=polygonId.GetObject(Db.OpenMode.ForRead) as Db.Polyline)
             {
                 Gem.Point2d dcfsfd = LowerRight;
                 // Loop through all the rows and columns and create a rectangle for each grid
                 int count = 0;
                 for (int i = 0; i < numRows; i += 1)
                 {
                     for (int j = 0; j < numCols; j += 1)
                     {
                         using (Db.Polyline mapSheet2 = GEOM.getrectangle(height, width, dcfsfd))
                         {
                             Gem.Point2d center = GEOM.getCenteroidOfRectangle(mapSheet2);

                             // A cell is kept when its centre is inside the polygon, or else when
                             // its outline crosses the polygon according to IntersectWithPolygon.
                             if (GEOM.isPointInside(new Gem.Point3d(center.X, center.Y, 0.0), pg))
                             {
                                 Carto.CartoSheet cs = new Carto.CartoSheet((count++).ToString(), mapSheet2);
                                 CartoSheetCollection.Add(cs);
                             }
                             else if (GEOM.IntersectWithPolygon(mapSheet2, pg))
                             {
                                 Carto.CartoSheet cs = new Carto.CartoSheet((count++).ToString(), mapSheet2);
                                 CartoSheetCollection.Add(cs);
                             }


                             // Each cell steps one width to the right; the next row restarts from
                             // the left edge one height lower, recomputed from the corner so
                             // rounding does not build up along a row.
                             dcfsfd = dcfsfd + new Gem.Vector2d(width, 0);

                             text += 50;
                         }
                     }
                     text = 50;
                     k += 50;
                     dcfsfd = LowerRight + new Gem.Vector2d(0, -height * (i + 1));
                 }
             }
             return CartoSheetCollection;
         }
         /// <summary>
         /// Returns [columns, rows, count], with columns first, unlike getRowsCols. Above 150000
         /// cells no cell is tested and the third value is the total cell count; otherwise the
         /// third value counts cells whose centre is inside the polygon or whose outline crosses
         /// it.
         /// </summary>
         public static List<double> getSheetCount(Gem.Point3d LowerLeft, Gem.Point3d UpperRight, double width, double height, Db.ObjectId polygonId)
         {
             List<double> doubles= new List<double>();
             Gem.Point2d LowerRight = new Gem.Point2d(LowerLeft.X, UpperRight.Y);

             double height1 = LowerRight.Y - LowerLeft.Y;
             double width1 = UpperRight.X - LowerRight.X;

             double numRows = Math.Ceiling(height1 / height);
             double numCols = Math.Ceiling(width1 / width);

             double k = 0;
             double text = 50;
             int count = 0;
             if (numRows * numCols > 150000.0)
             {
                 doubles.Add(numCols);
                 doubles.Add(numRows);
                 doubles.Add(numRows * numCols);
             }
             else
             {
                 Db.Database db = Db.HostApplicationServices.WorkingDatabase;
                 Db.Polyline tmpPl = new Db.Polyline();
                 using (Db.Transaction tr = db.TransactionManager.StartTransaction())
                 {
                     tmpPl = (Db.Polyline)tr.GetObject(polygonId, Db.OpenMode.ForRead);


                     Gem.Point2d dcfsfd = LowerRight;
                     // Loop through all the rows and columns and create a rectangle for each grid

                     for (int i = 0; i < numRows; i += 1)
                     {
                         for (int j = 0; j < numCols; j += 1)
                         {
                             using (Db.Polyline mapSheet2 = GEOM.getrectangle(height, width, dcfsfd))
                             {
                                 Gem.Point2d center = GEOM.getCenteroidOfRectangle(mapSheet2);
                                 if (GEOM.isPointInside(new Gem.Point3d(center.X, center.Y, 0.0), tmpPl))
                                 {
                                     count += 1;
                                 }
                                 else
                                 {
                                     Gem.Point3dCollection int_pnts = new Gem.Point3dCollection();
                                     // Here the crossing test is a direct IntersectWith on both
                                     // operands rather than IntersectWithPolygon, so any shared
                                     // point counts.
                                     mapSheet2.IntersectWith(tmpPl, Db.Intersect.OnBothOperands, int_pnts, IntPtr.Zero, IntPtr.Zero);
                                     if (int_pnts.Count > 0)
                                     {
                                         count += 1;
                                     }
                                 }
                             }
                            
                             dcfsfd += new Gem.Vector2d(width, 0);

                             text += 50;
                         }
                         text = 50;
                         k += 50;
                         dcfsfd = LowerRight + new Gem.Vector2d(0, -height * (i + 1));
                     }
                     doubles.Add(numCols);
                     doubles.Add(numRows);
                     doubles.Add(count);

                 }
             }
             return doubles;
         }
         /// <summary>
         /// Grows the extents by width on each side in X and by height on each side in Y: extents
         /// (0,0)-(10,5) with width 2 and height 1 give (-2,-1)-(12,6).
         /// </summary>
         public static Db.Polyline getExtendedRectangle(Db.Extents3d ext, double width, double height)
         {
             Gem.Point2d lowerLeft = new Gem.Point2d(ext.MinPoint.X - width, ext.MinPoint.Y - height);
             Gem.Point2d lowerRight = new Gem.Point2d(ext.MaxPoint.X + width, ext.MinPoint.Y - height);
             Gem.Point2d upperRight = new Gem.Point2d(ext.MaxPoint.X + width, ext.MaxPoint.Y + height);
             Gem.Point2d upperLeft = new Gem.Point2d(ext.MinPoint.X - width, ext.MaxPoint.Y + height);

             Db.Polyline rect = new Db.Polyline();
             rect.AddVertexAt(0, lowerLeft, 0.0, 0.0, 0.0);
             rect.AddVertexAt(1, lowerRight, 0, 0, 0);
             rect.AddVertexAt(2, upperRight, 0.0, 0.0, 0.0);
             rect.AddVertexAt(3, upperLeft, 0, 0, 0);
             rect.Closed = true;
             return rect;
         }

         /// <summary>
         /// Same grid and selection as getSheetPolygons, but each cell keeps its place:
         /// MatrixArr[i, j] is row i from the top and column j from the left, and dropped cells are
         /// null. Names still count only kept cells.
         /// </summary>
         public static Carto.CartoSheet[,] getSheetPolygonsArray(Gem.Point3d LowerLeft, Gem.Point3d UpperRight, double width, double height, Db.ObjectId polygonId)
         {
             Gem.Point2d LowerRight = new Gem.Point2d(LowerLeft.X, UpperRight.Y);

             double height1 = LowerRight.Y - LowerLeft.Y;
             double width1 = UpperRight.X - LowerRight.X;

             int numRows =(int)Math.Ceiling(height1 / height);
             int numCols = (int)Math.Ceiling(width1 / width);
             Carto.CartoSheet[,] MatrixArr= new Carto.CartoSheet[numRows, numCols];
             
             double k = 0;
             double text = 50;

             Db.Database db1 = Db.HostApplicationServices.WorkingDatabase;
             // Get Polygon


             using (Db.Polyline pg = polygonId.GetObject(Db.OpenMode.ForRead) as Db.Polyline)
             {
                 Gem.Point2d dcfsfd = LowerRight;
                 // Loop through all the rows and columns and create a rectangle for each grid
                 int count = 0;
                 for (int i = 0; i < numRows; i += 1)
                 {
                     for (int j = 0; j < numCols; j += 1)
                     {
                         using (Db.Polyline mapSheet2 = GEOM.getrectangle(height, width, dcfsfd))
                         {
                             Gem.Point2d center = GEOM.getCenteroidOfRectangle(mapSheet2);

                             if (GEOM.isPointInside(new Gem.Point3d(center.X, center.Y, 0.0), pg))
                             {
                                 MatrixArr[i, j] = new Carto.CartoSheet((count++).ToString(), mapSheet2);
                             }
                             else if (GEOM.IntersectWithPolygon(mapSheet2, pg))
                             {
                                 MatrixArr[i, j] = new Carto.CartoSheet((count++).ToString(), mapSheet2);
                             }
                             else
                             {
                                 MatrixArr[i, j]=null;
                             }


                             dcfsfd = dcfsfd + new Gem.Vector2d(width, 0);

                             text += 50;
                         }
                     }
                     text = 50;
                     k += 50;
                     dcfsfd = LowerRight + new Gem.Vector2d(0, -height * (i + 1));
                 }
             }
             return MatrixArr;
             
         }
         /// <summary>
         /// Values above 500 round up to a multiple of interval and values of 500 or less round
         /// down: with interval 100, 730 gives 800, 430 gives 400 and 500 stays 500.
         /// </summary>
         public static double getNearest500(double val, double interval)
         {
             double result = 500.0;

             if (val > 500.0)
                 result= Math.Ceiling(val / interval) * interval;
             else
             {
                result = Math.Floor(val / interval) * interval;
             }
           
             return result;
         }
        
    }
}
