using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons {
    internal partial class PolylineCutter {
        public static Teigha.DatabaseServices.Polyline SplitPolyline(Teigha.DatabaseServices.Polyline source, CYLAVIO.Models.Cadaster.CutLine cutLine, bool flag, double amount, int side) {
            Teigha.DatabaseServices.Line line = Point3dLineFactory.CreateLine(CutLineStartPointReader.GetStartPoint(cutLine), CutLineEndPointReader.GetEndPoint(cutLine));
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> list = IntersectPolylineWithLine(source, line);
            // The clone takes the vertex insertions below, so the caller's source polyline keeps
            // its original vertices.
            Teigha.DatabaseServices.Polyline polyline = DbObjectCloner.Clone(source) as Teigha.DatabaseServices.Polyline;
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint>.Enumerator enumerator = ModelPointEnumeratorGetter.GetEnumerator(list);
            try {
                while (ModelPointEnumeratorMover.MoveNext(ref enumerator)) {
                    CYLAVIO.Models.ModelPoint current = ModelPointEnumeratorReader.GetCurrent(ref enumerator);
                    Teigha.Geometry.Point3d closestPoint = CurveClosestPointFinder.GetClosestPointTo(polyline, new Teigha.Geometry.Point3d(current.x, current.y, current.Z), ResourceConstants.ReadInt32(68660) != 0);
                    double num = CurveParameterAtPointReader.GetParameterAtPoint(polyline, closestPoint);
                    // A whole-number parameter means the point already sits on a vertex. The
                    // result of that test is compared with a stored value to decide whether a new
                    // vertex is inserted here.
                    if ((Math.Floor(num) == num ? 1 : 0) == ResourceConstants.ReadInt32(68664))
                        PolylineVertexInserter.InsertVertex(polyline, new Teigha.Geometry.Point3d(current.x, current.y, ResourceConstants.ReadDouble(68668)));
                }
            } finally {
                enumerator.Dispose();
            }
            // The vertices are read only after the insertions, so the indices used below include
            // any vertices added at the intersection points.
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> list2 = GetPolylinePoints(polyline);
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> list3 = ModelPointListFactory.CreatePointList();
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> list4 = ModelPointListFactory.CreatePointList();
            int i = ResourceConstants.ReadInt32(68676);
            int i2 = ResourceConstants.ReadInt32(68680);
            Teigha.Geometry.Point3d cutPoint = default(Teigha.Geometry.Point3d);
            // Each pass takes its two cut points from the intersection list at index i2 times a
            // stored step, plus a stored offset, and the loop bound is that list's count divided
            // by a stored value. Changing the step, offset or divisor changes which intersections
            // are paired and can read past the list's end.
            while (i2 < ModelPointListCounter.GetCount(list) / ResourceConstants.ReadInt32(68804)) {
                Point3dAssigner.Initialize(ref cutPoint, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68684)).x, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68688)).y, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68692)).Z);
                cutPoint = CurveClosestPointFinder.GetClosestPointTo(polyline, cutPoint, ResourceConstants.ReadInt32(68696) != 0);
                double num2 = CurveParameterAtPointReader.GetParameterAtPoint(polyline, cutPoint);
                // The floor of a polyline parameter is the index of the segment holding the point.
                // A parameter of 3.4, for example, lies on the segment that starts at vertex 3.
                int num3 = (int)Math.Floor(num2);
                Point3dAssigner.Initialize(ref cutPoint, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68700) + ResourceConstants.ReadInt32(68704)).x, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68708) + ResourceConstants.ReadInt32(68712)).y, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68716) + ResourceConstants.ReadInt32(68720)).Z);
                cutPoint = CurveClosestPointFinder.GetClosestPointTo(polyline, cutPoint, ResourceConstants.ReadInt32(68724) != 0);
                double num4 = CurveParameterAtPointReader.GetParameterAtPoint(polyline, cutPoint);
                int num5 = (int)Math.Floor(num4);
                int num6;
                int num7;
                // The two segment indices are ordered so that num7 is the lower and num6 the
                // higher. The vertex runs below depend on this.
                if (num3 > num5) {
                    num6 = num3;
                    num7 = num5;
                } else {
                    num6 = num5;
                    num7 = num3;
                }
                // The unsigned cast makes a negative num7 compare as a very large value, so a
                // negative index takes this branch.
                if ((uint)num7 > (uint)ResourceConstants.ReadInt32(68728)) {
                    // This branch and the next add the same vertex run between the cut points.
                    // They differ only in which intersection point opens the piece and which one
                    // closes it.
                    CutPointListAppender.Add(list3, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68732)));
                    for (int j = num7; j < num6; j += ResourceConstants.ReadInt32(68736)) {
                        CutPointListAppender.Add(list3, ModelPointListIndexer.GetAt(list2, j));
                    }
                    CutPointListAppender.Add(list3, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68740) + ResourceConstants.ReadInt32(68744)));
                } else {
                    CutPointListAppender.Add(list3, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68748) + ResourceConstants.ReadInt32(68752)));
                    for (int j = num7; j < num6; j += ResourceConstants.ReadInt32(68756)) {
                        CutPointListAppender.Add(list3, ModelPointListIndexer.GetAt(list2, j));
                    }
                    CutPointListAppender.Add(list3, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68760)));
                }
                // This decides how list4 goes around the outline. In this branch it takes the
                // vertices before the cut and then both cut points. In the other branch it wraps
                // from the higher segment index to the end of the vertex list.
                if ((uint)num7 > (uint)ResourceConstants.ReadInt32(68764)) {
                    // Vertices from i up to the lower cut are added only when i is behind num7, so
                    // no vertex is added twice.
                    if (num7 > i) {
                        for (int j = i; j < num7; j += ResourceConstants.ReadInt32(68768))
                            CutPointListAppender.Add(list4, ModelPointListIndexer.GetAt(list2, j));
                    }
                    CutPointListAppender.Add(list4, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68772)));
                    CutPointListAppender.Add(list4, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68776) + ResourceConstants.ReadInt32(68780)));
                    // Moving i past the higher cut keeps the earlier cut's interior vertices out
                    // of list4 on later passes and in the tail loop below.
                    i = num6;
                } else {
                    CutPointListAppender.Add(list4, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68784)));
                    for (int j = num6; j < ModelPointListCounter.GetCount(list2); j += ResourceConstants.ReadInt32(68788)) {
                        CutPointListAppender.Add(list4, ModelPointListIndexer.GetAt(list2, j));
                    }
                    CutPointListAppender.Add(list4, ModelPointListIndexer.GetAt(list, i2 * ResourceConstants.ReadInt32(68792) + ResourceConstants.ReadInt32(68796)));
                    i = ModelPointListCounter.GetCount(list2);
                }
                i2 += ResourceConstants.ReadInt32(68800);
            }
            // Whatever vertices remain from i to the end close list4. If no branch moved i, this
            // starts at i's initial value.
            int j2 = i;
            while (j2 < ModelPointListCounter.GetCount(list2)) {
                CutPointListAppender.Add(list4, ModelPointListIndexer.GetAt(list2, j2));
                j2 += ResourceConstants.ReadInt32(68808);
            }
            Teigha.DatabaseServices.Polyline polyline2 = BuildPolyline(list3);
            Teigha.DatabaseServices.Polyline polyline3 = BuildPolyline(list4);
            Teigha.Geometry.Point3d linePoint = CurveStartPointReader.GetStartPoint(line);
            double ib = Point3dPlanarCoordinateReader.GetX(ref linePoint);
            linePoint = CurveStartPointReader.GetStartPoint(line);
            CYLAVIO.Models.ModelPoint pnt = PlanModelPointFactory.CreatePoint(ib, Point3dYReader.GetY(ref linePoint));
            linePoint = CurveEndPointReader.GetEndPoint(line);
            double ib2 = Point3dPlanarCoordinateReader.GetX(ref linePoint);
            linePoint = CurveEndPointReader.GetEndPoint(line);
            CYLAVIO.Models.ModelPoint pnt2 = PlanModelPointFactory.CreatePoint(ib2, Point3dYReader.GetY(ref linePoint));
            CYLAVIO.Models.baseline baseline = BaselineFactory.CreateBaseline(pnt, pnt2);
            // Centroids are used to tell which side of the cutting line each piece lies on.
            Teigha.Geometry.Point3d point3d = GetCentroid(polyline2);
            Teigha.Geometry.Point3d point3d2 = GetCentroid(polyline3);
            double num8 = SignedDistanceToLine(baseline, PlanModelPointFactory.CreatePoint(Point3dPlanarCoordinateReader.GetX(ref point3d), Point3dYReader.GetY(ref point3d)));
            double num9 = SignedDistanceToLine(baseline, PlanModelPointFactory.CreatePoint(Point3dPlanarCoordinateReader.GetX(ref point3d2), Point3dYReader.GetY(ref point3d2)));
            int num10 = GetSign(num8);
            // The side is decided only by the sign of the first piece's distance. When that sign
            // does not equal side, the second piece is returned.
            if (num10 == side) {
                return polyline2;
            }
            return polyline3;
        }

        /// <summary>
        /// The points are sorted by a per-point distance value against an origin taken from the
        /// coordinates of two points in the collection. The area is then the sum of measures over
        /// points taken in pairs by stored indices.
        /// </summary>
        public static double CalculatePolygonArea(Teigha.Geometry.Point3dCollection points) {
            double num = ResourceConstants.ReadDouble(68812);
            System.Collections.Generic.List<DistancedPoint> list = DistancedPointListFactory.CreateList();
            Teigha.Geometry.Point2d origin = default(Teigha.Geometry.Point2d);
            Teigha.Geometry.Point3d point3d = CollectionItemGetter.GetItem(points, ResourceConstants.ReadInt32(68820));
            double val = Point3dPlanarCoordinateReader.GetX(ref point3d);
            point3d = CollectionItemGetter.GetItem(points, ResourceConstants.ReadInt32(68824));
            Point2dAssigner.Initialize(ref origin, val, Point3dYReader.GetY(ref point3d));
            System.Collections.IEnumerator enumerator = PointEnumeratorProvider.GetEnumerator(points);
            try {
                while (EnumeratorMoveNextCaller.MoveNext2(enumerator)) {
                    Teigha.Geometry.Point3d current = (Teigha.Geometry.Point3d)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
                    DistancedPoint item = new DistancedPoint(new Teigha.Geometry.Point2d(Point3dPlanarCoordinateReader.GetX(ref current), Point3dYReader.GetY(ref current)), origin);
                    DistancedPointListAppender.Add(list, item);
                }
            } finally {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                    ResourceDisposeInvoker.Dispose2(disposable);
            }
            // Descending order puts the entries with the largest distance value first, which
            // decides how entries are paired in the sum below.
            list = System.Linq.Enumerable.ToList<DistancedPoint>(System.Linq.Enumerable.OrderByDescending<DistancedPoint, double>(list, PolylineCutter.Callbacks.GetLotDistanceValue ?? (PolylineCutter.Callbacks.GetLotDistanceValue = new System.Func<DistancedPoint, double>(PolylineCutter.Callbacks.Instance.GetLotDistanceValue2))));
            for (int i = ResourceConstants.ReadInt32(68828); i < DistancedPointCounter.GetCount(list) / ResourceConstants.ReadInt32(68848); i += ResourceConstants.ReadInt32(68844)) {
                num += Point2dDistanceCalculator.Measure(ref DistancedPointListIndexer.GetAt(list, i * ResourceConstants.ReadInt32(68832)).Point, DistancedPointListIndexer.GetAt(list, i * ResourceConstants.ReadInt32(68836) + ResourceConstants.ReadInt32(68840)).Point);
            }
            return num;
        }

        /// <summary>
        /// This is the bounding-box area, width times height. Extents from (1,2) to (11,6), for
        /// example, give 10 × 4 = 40.
        /// </summary>
        public static double GetExtentsArea(Teigha.DatabaseServices.Extents3d extents) {
            double result = ResourceConstants.ReadDouble(68852);
            Teigha.Geometry.Point3d point3d = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double num = Point3dPlanarCoordinateReader.GetX(ref point3d);
            point3d = ExtentsMinPointReader.GetMinPoint(ref extents);
            double num2 = num - Point3dPlanarCoordinateReader.GetX(ref point3d);
            point3d = ExtentsMaxPointReader.GetMaxPoint(ref extents);
            double num3 = Point3dYReader.GetY(ref point3d);
            point3d = ExtentsMinPointReader.GetMinPoint(ref extents);
            result = num2 * (num3 - Point3dYReader.GetY(ref point3d));
            return result;
        }

        public static System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> IntersectPolylineWithLine(Teigha.DatabaseServices.Polyline polyline, Teigha.DatabaseServices.Line line) {
            Teigha.Geometry.Point3dCollection c = Point3dCollectionFactory.CreateCollection();
            // Intersection points are collected into c. The intersect mode comes from a stored
            // value.
            EntityIntersector.IntersectWith(polyline, line, (Teigha.DatabaseServices.Intersect)ResourceConstants.ReadInt32(68860), c, System.IntPtr.Zero, System.IntPtr.Zero);
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> c2 = ModelPointListFactory.CreatePointList();
            Teigha.Geometry.Tolerance c3 = default(Teigha.Geometry.Tolerance);
            ToleranceInitializer.Initialize(ref c3, ResourceConstants.ReadDouble(68864), ResourceConstants.ReadDouble(68872));
            // Duplicates are removed before the points are used, so a line passing through a
            // vertex does not yield the same cut point twice.
            c = RemoveDuplicatePoints(c);
            System.Collections.IEnumerator enumerator = PointEnumeratorProvider.GetEnumerator(c);
            try {
                while (EnumeratorMoveNextCaller.MoveNext2(enumerator)) {
                    Teigha.Geometry.Point3d point3d = (Teigha.Geometry.Point3d)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
                    CYLAVIO.Models.ModelPoint pnt = PlanModelPointFactory.CreatePoint(Point3dPlanarCoordinateReader.GetX(ref point3d), Point3dYReader.GetY(ref point3d));
                    // The bulge and the parameter found at each intersection are kept on the point
                    // for later use by the caller.
                    System.ValueTuple<double, double> tuple = PolylineBulgeAtPointReader.GetValuesAt(polyline, point3d);
                    double item = tuple.Item1;
                    double item2 = tuple.Item2;
                    ModelPointBulgeSetter.SetBulge(pnt, item);
                    ModelPointParameterSetter.SetParameter(pnt, item2);
                    CutPointListAppender.Add(c2, pnt);
                }
            } finally {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null) {
                    ResourceDisposeInvoker.Dispose2(disposable);
                }
            }
            return c2;
        }

        /// <summary>
        /// Bulges are copied along with positions so that arc segments survive when the outline is
        /// rebuilt.
        /// </summary>
        public static System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> GetPolylinePoints(Teigha.DatabaseServices.Polyline polyline) {
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> c = ModelPointListFactory.CreatePointList();
            for (int i = ResourceConstants.ReadInt32(68936); i < PolylineVertexCounter.GetVertexCount(polyline); i += ResourceConstants.ReadInt32(68940)) {
                Teigha.Geometry.Point2d vertex = PolylinePoint2dAtIndexGetter.GetPoint2dAt(polyline, i);
                CYLAVIO.Models.ModelPoint pnt = PlanModelPointFactory.CreatePoint(Point2dCoordinateReader.GetX(ref vertex), Point2dXYAccessor.GetY(ref vertex));
                // GetBulgeAt(i) describes the segment that starts at vertex i.
                ModelPointBulgeSetter.SetBulge(pnt, PolylineBulgeReader.GetBulgeAt(polyline, i));
                CutPointListAppender.Add(c, pnt);
            }
            return c;
        }

        /// <summary>
        /// The vertices are appended in list order, and each one keeps its bulge. Line widths come
        /// from stored values.
        /// </summary>
        public static Teigha.DatabaseServices.Polyline BuildPolyline(System.Collections.Generic.List<CYLAVIO.Models.ModelPoint> points) {
            int num = ResourceConstants.ReadInt32(68944);
            Teigha.DatabaseServices.Polyline polyline = EmptyPolylineFactory.CreatePolyline();
            System.Collections.Generic.List<CYLAVIO.Models.ModelPoint>.Enumerator enumerator = ModelPointEnumeratorGetter.GetEnumerator(points);
            try {
                while (ModelPointEnumeratorMover.MoveNext(ref enumerator)) {
                    CYLAVIO.Models.ModelPoint current = ModelPointEnumeratorReader.GetCurrent(ref enumerator);
                    PolylineVertexAtIndexAdder.AddVertexAt(polyline, num, new Teigha.Geometry.Point2d(current.x, current.y), ModelPointBulgeGetter.GetBulge(current), ResourceConstants.ReadDouble(68948), ResourceConstants.ReadDouble(68956));
                    // The index grows by a stored step for each point. If that step does not match
                    // the vertex count, AddVertexAt can fail or reorder vertices.
                    num += ResourceConstants.ReadInt32(68964);
                }
            } finally {
                enumerator.Dispose();
            }
            // Whether the rebuilt outline is closed comes from a stored value, not from the input
            // points.
            PolylineClosureLinetypeSetter.SetClosed(polyline, ResourceConstants.ReadInt32(68968) != 0);
            return polyline;
        }
    }
}
