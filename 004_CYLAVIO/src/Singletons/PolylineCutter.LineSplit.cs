/*
 * Splits a polyline along a cut line and returns one of the two resulting outlines, and it also
 * gives extent and point-pair measurements. SplitPolyline gets the crossing points from
 * IntersectPolylineWithLine and inserts some of them as vertices into the polyline returned by
 * DbObjectCloner.Clone. It reads that polyline's vertices back through GetPolylinePoints and
 * shares them out between two point lists. BuildPolyline turns each list into a polyline. The
 * piece returned is chosen by which side of the cut line its centroid falls on. The other methods
 * are separate measurements that keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons {
    internal partial class PolylineCutter {
        /// <summary>
        /// Returns cutPiece when GetSign of its centroid's signed distance to the cut line returns
        /// the same value as side, and remainder otherwise. Intersections are paired in list order,
        /// and each pair adds a run of vertices to one list or the other. The order of the
        /// intersection list therefore decides the shape of both pieces.
        /// </summary>
        public static Teigha.DatabaseServices.Polyline SplitPolyline(Teigha.DatabaseServices.Polyline source, CYLAVIO.Models.Cadaster.CutLine cutLine, bool flag, double amount, int side) {
            Teigha.DatabaseServices.Line line = Point3dLineFactory.CreateLine(CutLineStartPointReader.GetStartPoint(cutLine), CutLineEndPointReader.GetEndPoint(cutLine));
            // The intersections are found on source, not on the copy edited below. Each one
            // carries the bulge and parameter read from source at that point.
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> intersections = IntersectPolylineWithLine(source, line);
            Teigha.DatabaseServices.Polyline polyline = DbObjectCloner.Clone(source) as Teigha.DatabaseServices.Polyline;
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint>.Enumerator enumerator = ModelPointEnumeratorGetter.GetEnumerator(intersections);
            try {
                while (ModelPointEnumeratorMover.MoveNext(ref enumerator)) {
                    CYLAVIO.Models.ModelPoint current = ModelPointEnumeratorReader.GetCurrent(ref enumerator);
                    // Each intersection is projected back onto the copy to get its parameter
                    // there. The whole part of a parameter is the segment index and the fraction
                    // is the position inside that segment. A parameter of 2.0 sits exactly on
                    // vertex 2, while 2.4 lies inside segment 2.
                    Teigha.Geometry.Point3d closestPoint = CurveClosestPointFinder.GetClosestPointTo(polyline, new Teigha.Geometry.Point3d(current.x, current.y, current.Z), ResourceConstants.ReadInt32(68660) != 0);
                    double pointParam = CurveParameterAtPointReader.GetParameterAtPoint(polyline, closestPoint);
                    // The test compares "parameter is whole" (1 or 0) with a stored value, so this
                    // decides whether crossings on existing vertices or crossings inside segments
                    // receive a new vertex. The inserted vertex takes its height from a stored
                    // value, not from the intersection.
                    if ((Math.Floor(pointParam) == pointParam ? 1 : 0) == ResourceConstants.ReadInt32(68664))
                        PolylineVertexInserter.InsertVertex(polyline, new Teigha.Geometry.Point3d(current.x, current.y, ResourceConstants.ReadDouble(68668)));
                }
            } finally {
                enumerator.Dispose();
            }
            // The vertex list is read after the insertions, so the segment indices found below
            // refer to the same polyline as this list.
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> vertices = GetPolylinePoints(polyline);
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> cutPiecePoints = ModelPointListFactory.CreatePointList();
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> remainderPoints = ModelPointListFactory.CreatePointList();
            // i marks the first vertex that has not yet gone into remainderPoints. It is advanced
            // by the passes below and read by the closing tail loop.
            int i = ResourceConstants.ReadInt32(68676);
            int pairIndex = ResourceConstants.ReadInt32(68680);
            Teigha.Geometry.Point3d cutPoint = default(Teigha.Geometry.Point3d);
            // Each pass takes its two cut points from the intersection list at index pairIndex times a
            // stored step, plus a stored offset, and the loop bound is that list's count divided
            // by a stored value. Changing the step, offset or divisor changes which intersections
            // are paired and can read past the list's end.
            while (pairIndex < ModelPointListCounter.GetCount(intersections) / ResourceConstants.ReadInt32(68804)) {
                // The cut point is projected onto the copy again because inserting vertices shifts
                // parameters. Flooring the result gives the index of the segment that holds the
                // point, so a parameter of 3.7 gives 3.
                Point3dAssigner.Initialize(ref cutPoint, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68684)).x, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68688)).y, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68692)).Z);
                cutPoint = CurveClosestPointFinder.GetClosestPointTo(polyline, cutPoint, ResourceConstants.ReadInt32(68696) != 0);
                double firstCutParam = CurveParameterAtPointReader.GetParameterAtPoint(polyline, cutPoint);
                int firstCutSegment = (int)Math.Floor(firstCutParam);
                Point3dAssigner.Initialize(ref cutPoint, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68700) + ResourceConstants.ReadInt32(68704)).x, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68708) + ResourceConstants.ReadInt32(68712)).y, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68716) + ResourceConstants.ReadInt32(68720)).Z);
                cutPoint = CurveClosestPointFinder.GetClosestPointTo(polyline, cutPoint, ResourceConstants.ReadInt32(68724) != 0);
                double secondCutParam = CurveParameterAtPointReader.GetParameterAtPoint(polyline, cutPoint);
                int secondCutSegment = (int)Math.Floor(secondCutParam);
                int higherSegment;
                int lowerSegment;
                // The two segment indices are ordered so that lowerSegment is the lower and higherSegment the
                // higher. The vertex runs below depend on this.
                if (firstCutSegment > secondCutSegment) {
                    higherSegment = firstCutSegment;
                    lowerSegment = secondCutSegment;
                } else {
                    higherSegment = secondCutSegment;
                    lowerSegment = firstCutSegment;
                }
                // The unsigned cast makes a negative lowerSegment compare as a very large value, so a
                // negative index takes this branch.
                if ((uint)lowerSegment > (uint)ResourceConstants.ReadInt32(68728)) {
                    // Both branches add the pair's two intersections around the same vertex run.
                    // Here the index with the added offset goes last, while the else branch puts
                    // it first.
                    CutPointListAppender.Add(cutPiecePoints, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68732)));
                    // The bound is exclusive, so the vertex at higherSegment is never added here.
                    // The intersection appended after the loop closes the run at that end.
                    for (int j = lowerSegment; j < higherSegment; j += ResourceConstants.ReadInt32(68736)) {
                        CutPointListAppender.Add(cutPiecePoints, ModelPointListIndexer.GetAt(vertices, j));
                    }
                    CutPointListAppender.Add(cutPiecePoints, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68740) + ResourceConstants.ReadInt32(68744)));
                } else {
                    // Same run as above with the two intersections swapped, so the cut piece is
                    // traced in the other direction.
                    CutPointListAppender.Add(cutPiecePoints, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68748) + ResourceConstants.ReadInt32(68752)));
                    for (int j = lowerSegment; j < higherSegment; j += ResourceConstants.ReadInt32(68756)) {
                        CutPointListAppender.Add(cutPiecePoints, ModelPointListIndexer.GetAt(vertices, j));
                    }
                    CutPointListAppender.Add(cutPiecePoints, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68760)));
                }
                // This decides how remainderPoints goes around the outline. In this branch it takes the
                // vertices before the cut and then both cut points. In the other branch it wraps
                // from the higher segment index to the end of the vertex list.
                if ((uint)lowerSegment > (uint)ResourceConstants.ReadInt32(68764)) {
                    // Vertices from i up to the lower cut are added only when i is behind lowerSegment, so
                    // no vertex is added twice.
                    if (lowerSegment > i) {
                        // Copies the vertices from i up to, but not including, lowerSegment. These
                        // are the vertices between the previous cut and this one.
                        for (int j = i; j < lowerSegment; j += ResourceConstants.ReadInt32(68768))
                            CutPointListAppender.Add(remainderPoints, ModelPointListIndexer.GetAt(vertices, j));
                    }
                    // The two cut points follow the copied vertices, so remainderPoints jumps
                    // straight across the cut instead of following the vertices inside it.
                    CutPointListAppender.Add(remainderPoints, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68772)));
                    CutPointListAppender.Add(remainderPoints, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68776) + ResourceConstants.ReadInt32(68780)));
                    // Moving i past the higher cut keeps the earlier cut's interior vertices out
                    // of remainderPoints on later passes and in the tail loop below.
                    i = higherSegment;
                } else {
                    // This branch starts remainderPoints at one cut point and walks the vertices
                    // from higherSegment to the end of the list. It then closes on the other cut
                    // point.
                    CutPointListAppender.Add(remainderPoints, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68784)));
                    for (int j = higherSegment; j < ModelPointListCounter.GetCount(vertices); j += ResourceConstants.ReadInt32(68788)) {
                        CutPointListAppender.Add(remainderPoints, ModelPointListIndexer.GetAt(vertices, j));
                    }
                    CutPointListAppender.Add(remainderPoints, ModelPointListIndexer.GetAt(intersections, pairIndex * ResourceConstants.ReadInt32(68792) + ResourceConstants.ReadInt32(68796)));
                    // Setting i to the vertex count leaves the tail loop nothing to add, because
                    // the end of the list has already been walked.
                    i = ModelPointListCounter.GetCount(vertices);
                }
                // Advancing pairIndex by a stored step moves to the next intersection pair. The
                // loop bound in the while condition is based on the same list count.
                pairIndex += ResourceConstants.ReadInt32(68800);
            }
            // Whatever vertices remain from i to the end close remainderPoints. If no branch moved i, this
            // starts at i's initial value.
            int j2 = i;
            while (j2 < ModelPointListCounter.GetCount(vertices)) {
                CutPointListAppender.Add(remainderPoints, ModelPointListIndexer.GetAt(vertices, j2));
                j2 += ResourceConstants.ReadInt32(68808);
            }
            // Each point keeps its bulge when it is rebuilt. Intersection points take the bulge
            // read at the crossing, and vertices take their own.
            Teigha.DatabaseServices.Polyline cutPiece = BuildPolyline(cutPiecePoints);
            Teigha.DatabaseServices.Polyline remainder = BuildPolyline(remainderPoints);
            // Only the X and Y of the line's two ends are used to build the baseline, so the side
            // test below works in plan.
            Teigha.Geometry.Point3d linePoint = CurveStartPointReader.GetStartPoint(line);
            double startX = Point3dPlanarCoordinateReader.GetX(ref linePoint);
            linePoint = CurveStartPointReader.GetStartPoint(line);
            CYLAVIO.Models.ModelPoint pnt = PlanModelPointFactory.CreatePoint(startX, Point3dYReader.GetY(ref linePoint));
            linePoint = CurveEndPointReader.GetEndPoint(line);
            double endX = Point3dPlanarCoordinateReader.GetX(ref linePoint);
            linePoint = CurveEndPointReader.GetEndPoint(line);
            CYLAVIO.Models.ModelPoint pnt2 = PlanModelPointFactory.CreatePoint(endX, Point3dYReader.GetY(ref linePoint));
            CYLAVIO.Models.baseline baseline = BaselineFactory.CreateBaseline(pnt, pnt2);
            Teigha.Geometry.Point3d cutPieceCentroid = GetCentroid(cutPiece);
            Teigha.Geometry.Point3d remainderCentroid = GetCentroid(remainder);
            // Only the sign of the centroid's distance is used. Which sign means which side is
            // decided by SignedDistanceToLine and GetSign.
            double cutPieceDistance = SignedDistanceToLine(baseline, PlanModelPointFactory.CreatePoint(Point3dPlanarCoordinateReader.GetX(ref cutPieceCentroid), Point3dYReader.GetY(ref cutPieceCentroid)));
            double remainderDistance = SignedDistanceToLine(baseline, PlanModelPointFactory.CreatePoint(Point3dPlanarCoordinateReader.GetX(ref remainderCentroid), Point3dYReader.GetY(ref remainderCentroid)));
            int cutPieceSide = GetSign(cutPieceDistance);
            // For example, if GetSign returns 1 for the cut piece and side is also 1, the cut
            // piece is returned. Any other value of side returns the remainder.
            if (cutPieceSide == side) {
                return cutPiece;
            }
            return remainder;
        }

        /// <summary>
        /// Each point's X and Y is wrapped in a DistancedPoint together with one shared origin. The
        /// points are sorted by the value from GetLotDistanceValue2, highest first. The result is
        /// the sum of the distances between consecutive pairs in that sorted order, so it depends
        /// on the sort and not on the order the points come in.
        /// </summary>
        public static double CalculatePolygonArea(Teigha.Geometry.Point3dCollection points) {
            double area = ResourceConstants.ReadDouble(68812);
            System.Collections.Generic.List<DistancedPoint> distancedPoints = DistancedPointListFactory.CreateList();
            Teigha.Geometry.Point2d origin = default(Teigha.Geometry.Point2d);
            // The origin's X and its Y are read from points at two separately stored indices. The
            // collection must hold enough points for both reads.
            Teigha.Geometry.Point3d point3d = CollectionItemGetter.GetItem(points, ResourceConstants.ReadInt32(68820));
            double originX = Point3dPlanarCoordinateReader.GetX(ref point3d);
            point3d = CollectionItemGetter.GetItem(points, ResourceConstants.ReadInt32(68824));
            Point2dAssigner.Initialize(ref origin, originX, Point3dYReader.GetY(ref point3d));
            System.Collections.IEnumerator enumerator = PointEnumeratorProvider.GetEnumerator(points);
            try {
                while (EnumeratorMoveNextCaller.MoveNext2(enumerator)) {
                    Teigha.Geometry.Point3d current = (Teigha.Geometry.Point3d)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
                    DistancedPoint distancedPoint = new DistancedPoint(new Teigha.Geometry.Point2d(Point3dPlanarCoordinateReader.GetX(ref current), Point3dYReader.GetY(ref current)), origin);
                    DistancedPointListAppender.Add(distancedPoints, distancedPoint);
                }
            } finally {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                    ResourceDisposeInvoker.Dispose2(disposable);
            }
            // The key delegate is created on first use and cached in
            // Callbacks.GetLotDistanceValue. OrderByDescending is a stable sort, so points with
            // equal values stay in their input order.
            distancedPoints = System.Linq.Enumerable.ToList<DistancedPoint>(System.Linq.Enumerable.OrderByDescending<DistancedPoint, double>(distancedPoints, PolylineCutter.Callbacks.GetLotDistanceValue ?? (PolylineCutter.Callbacks.GetLotDistanceValue = new System.Func<DistancedPoint, double>(PolylineCutter.Callbacks.Instance.GetLotDistanceValue2))));
            // Pairs are taken as index i times a stored step and that index plus a stored offset.
            // The loop bound is the count divided by a stored value, just as in the pairing loop
            // of SplitPolyline.
            for (int i = ResourceConstants.ReadInt32(68828); i < DistancedPointCounter.GetCount(distancedPoints) / ResourceConstants.ReadInt32(68848); i += ResourceConstants.ReadInt32(68844)) {
                area += Point2dDistanceCalculator.Measure(ref DistancedPointListIndexer.GetAt(distancedPoints, i * ResourceConstants.ReadInt32(68832)).Point, DistancedPointListIndexer.GetAt(distancedPoints, i * ResourceConstants.ReadInt32(68836) + ResourceConstants.ReadInt32(68840)).Point);
            }
            return area;
        }

        /// <summary>
        /// Returns the plan area of the bounding box, width times height, and ignores Z. With min
        /// (0,0) and max (4,3) the result is 4 × 3 = 12. Min and max are read again for each axis.
        /// </summary>
        public static double GetExtentsArea(Teigha.DatabaseServices.Extents3d extents) {
            double result = ResourceConstants.ReadDouble(68852);
            Teigha.Geometry.Point3d point3d = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double maxX = Point3dPlanarCoordinateReader.GetX(ref point3d);
            point3d = ExtentsMinPointReader.GetMinPoint(ref extents);
            double width = maxX - Point3dPlanarCoordinateReader.GetX(ref point3d);
            point3d = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double maxY = Point3dYReader.GetY(ref point3d);
            point3d = ExtentsMinPointReader.GetMinPoint(ref extents);
            result = width * (maxY - Point3dYReader.GetY(ref point3d));
            return result;
        }

        /// <summary>
        /// The intersection mode is a stored Intersect value, so whether the line or the polyline
        /// is extended depends on that value. Duplicate points are removed before conversion. The
        /// list keeps the order of the collection that RemoveDuplicatePoints returns, and
        /// SplitPolyline pairs its entries in that order.
        /// </summary>
        public static System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> IntersectPolylineWithLine(Teigha.DatabaseServices.Polyline polyline, Teigha.DatabaseServices.Line line) {
            Teigha.Geometry.Point3dCollection c = Point3dCollectionFactory.CreateCollection();
            EntityIntersector.IntersectWith(polyline, line, (Teigha.DatabaseServices.Intersect)ResourceConstants.ReadInt32(68860), c, System.IntPtr.Zero, System.IntPtr.Zero);
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> points = ModelPointListFactory.CreatePointList();
            Teigha.Geometry.Tolerance tolerance = default(Teigha.Geometry.Tolerance);
            ToleranceInitializer.Initialize(ref tolerance, ResourceConstants.ReadDouble(68864), ResourceConstants.ReadDouble(68872));
            c = RemoveDuplicatePoints(c);
            System.Collections.IEnumerator enumerator = PointEnumeratorProvider.GetEnumerator(c);
            try {
                while (EnumeratorMoveNextCaller.MoveNext2(enumerator)) {
                    Teigha.Geometry.Point3d point3d = (Teigha.Geometry.Point3d)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
                    CYLAVIO.Models.ModelPoint pnt = PlanModelPointFactory.CreatePoint(Point3dPlanarCoordinateReader.GetX(ref point3d), Point3dYReader.GetY(ref point3d));
                    // Item1 is stored as the point's bulge and Item2 as its parameter on the
                    // polyline, both read at the intersection point.
                    System.ValueTuple<double, double> tuple = PolylineBulgeAtPointReader.GetValuesAt(polyline, point3d);
                    double bulge = tuple.Item1;
                    double parameter = tuple.Item2;
                    ModelPointBulgeSetter.SetBulge(pnt, bulge);
                    ModelPointParameterSetter.SetParameter(pnt, parameter);
                    CutPointListAppender.Add(points, pnt);
                }
            } finally {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null) {
                    ResourceDisposeInvoker.Dispose2(disposable);
                }
            }
            return points;
        }

        /// <summary>
        /// Copies each vertex's X, Y and bulge in index order. Z is not read and no parameter is
        /// set on these points.
        /// </summary>
        public static System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> GetPolylinePoints(Teigha.DatabaseServices.Polyline polyline) {
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> c = ModelPointListFactory.CreatePointList();
            for (int i = ResourceConstants.ReadInt32(68936); i < PolylineVertexCounter.GetVertexCount(polyline); i += ResourceConstants.ReadInt32(68940)) {
                Teigha.Geometry.Point2d vertex = PolylinePoint2dAtIndexGetter.GetPoint2dAt(polyline, i);
                CYLAVIO.Models.ModelPoint pnt = PlanModelPointFactory.CreatePoint(Point2dCoordinateReader.GetX(ref vertex), Point2dXYAccessor.GetY(ref vertex));
                ModelPointBulgeSetter.SetBulge(pnt, PolylineBulgeReader.GetBulgeAt(polyline, i));
                CutPointListAppender.Add(c, pnt);
            }
            return c;
        }

        /// <summary>
        /// Adds the points in list order at increasing vertex positions, so the outline follows the
        /// list exactly. Each vertex keeps its bulge and gets its widths from stored values. The
        /// closed flag comes from a stored value. An empty list gives a polyline with no vertices.
        /// </summary>
        public static Teigha.DatabaseServices.Polyline BuildPolyline(System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> points) {
            int vertexIndex = ResourceConstants.ReadInt32(68944);
            Teigha.DatabaseServices.Polyline polyline = EmptyPolylineFactory.CreatePolyline();
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint>.Enumerator enumerator = ModelPointEnumeratorGetter.GetEnumerator(points);
            try {
                while (ModelPointEnumeratorMover.MoveNext(ref enumerator)) {
                    CYLAVIO.Models.ModelPoint current = ModelPointEnumeratorReader.GetCurrent(ref enumerator);
                    PolylineVertexAtIndexAdder.AddVertexAt(polyline, vertexIndex, new Teigha.Geometry.Point2d(current.x, current.y), ModelPointBulgeGetter.GetBulge(current), ResourceConstants.ReadDouble(68948), ResourceConstants.ReadDouble(68956));
                    vertexIndex += ResourceConstants.ReadInt32(68964);
                }
            } finally {
                enumerator.Dispose();
            }
            PolylineClosureLinetypeSetter.SetClosed(polyline, ResourceConstants.ReadInt32(68968) != 0);
            return polyline;
        }
    }
}
