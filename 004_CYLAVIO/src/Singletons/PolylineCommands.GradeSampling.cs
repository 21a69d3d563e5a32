/*
 * Distributes elevation along 3D polylines and computes a fillet trim value for two lines.
 * SampleAlongPolyline and PolylineLength each read every vertex position inside their own
 * transaction, then walk the points using SquaredDistance, which measures only the XY distance.
 * SampleAlongPolyline returns the polyline's points with new Z values that change linearly with
 * that planar distance. ComputeFilletTrim checks the two lines, intersects them as 2D segments and
 * builds a corner and an arc. It returns a trim value with the two corner points, or a stored
 * value with two origin points after writing an editor message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models;
using Arc2 = Teigha.DatabaseServices.Arc;

namespace Singletons
{ 
	internal partial class PolylineCommands
	{
		/// <summary>
		/// Returns a copy of the polyline's points. The endpoints keep their own Z. Each interior
		/// point keeps its X and Y but takes a Z on a straight grade from the start elevation,
		/// scaled by the running planar distance over divisor.
		/// </summary>
		public static Point3dCollection
			SampleAlongPolyline(Polyline3d
				polyline, double divisor)
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			Point3dCollection points = Point3dCollectionFactory.Create();
			List<Point3d> vertices = Point3dListFactory.Create();
			double startZ = ResourceConstants.ReadDouble(218624);
			double endZ = ResourceConstants.ReadDouble(218632);
			double slope = ResourceConstants.ReadDouble(218640);
			Point3d vertex;
			// Vertex ids are opened through this transaction, so positions must be read before it
			// is disposed. After that, only the copied list is used.
			using (Transaction
				transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
			{
				IEnumerator enumerator = Polyline3dVertexEnumeratorGetter.GetEnumerator(polyline);
				try
				{
					// Collects every vertex position in polyline order. The finally block disposes
					// the enumerator even if opening a vertex throws.
					while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
					{
						ObjectId
							vertexId = (ObjectId)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
						PolylineVertex3d
							polylineVertex = TransactionObjectOpener.GetObject(transaction, vertexId, (OpenMode)ResourceConstants.ReadInt32(218648)) as PolylineVertex3d;
						Point3dListAdder.Add(vertices, PolylineVertex3dPositionReader.GetPosition(polylineVertex));
					}
				}
				finally
				{
					IDisposable
						disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						ResourceDisposeInvoker.Dispose2(disposable);
					}
				}
				vertex = PointListItemGetter.GetItem(vertices, ResourceConstants.ReadInt32(218652));
				startZ = Point3dZReader.GetZ(ref vertex);
				// Last throws on an empty list, so a polyline with no vertices fails here rather
				// than returning an empty collection.
				vertex = vertices.Last<Point3d>();
				endZ = Point3dZReader.GetZ(ref vertex);
				// Example: startZ 10, endZ 14 and divisor 200 give slope 0.02. A divisor of zero
				// gives an infinite or NaN slope under double arithmetic.
				slope = ((endZ - startZ) / divisor);
				TransactionCommitter.Commit(transaction);
			}
			// The leading vertex is added unchanged, so it keeps its original Z.
			Point3dCollectionAppender.Add(points, vertices[ResourceConstants.ReadInt32(218656)]);
			Point3d previous = vertices[ResourceConstants.ReadInt32(218660)];
			double distance = ResourceConstants.ReadDouble(218664);
			// The upper bound stops short of the end by a stored count, which leaves the last
			// vertex to be added unchanged below.
			for (int index = ResourceConstants.ReadInt32(218672); index < vertices.Count - ResourceConstants.ReadInt32(218680); index += ResourceConstants.ReadInt32(218676))
			{
				Point3d
					current = vertices[index];
				// The running distance is horizontal only, so vertical changes between vertices do
				// not stretch the grade.
				distance += SquaredDistance(previous, current);
				// With the example slope, a point 50 units along gives 10 + 50 × 0.02 = 11.
				double elevation = startZ + distance * slope;
				Point3d
					sample = new Point3d(Point3dPlanarCoordinateReader.GetX(ref current), Point3dYReader.GetY(ref current), elevation);
				Point3dCollectionAppender.Add(points, sample);
				previous = current;
			}
			// The last vertex is appended with its own Z, which equals endZ by construction.
			Point3dCollectionAppender.Add(points, vertices.Last<Point3d>());
			return points;
		}

		/// <summary>
		/// Sums the XY distances between consecutive vertices, so the result is the polyline's plan
		/// length and ignores any Z change.
		/// </summary>
		public static double
			PolylineLength(Polyline3d
				polyline)
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			double length = ResourceConstants.ReadDouble(218684);
			List<Point3d> vertices = Point3dListFactory.Create();
			using (Transaction
				transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
			{
				IEnumerator enumerator = Polyline3dVertexEnumeratorGetter.GetEnumerator(polyline);
				try
				{
					while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
					{
						ObjectId
							vertexId = (ObjectId)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
						PolylineVertex3d
							polylineVertex = TransactionObjectOpener.GetObject(transaction, vertexId, (OpenMode)ResourceConstants.ReadInt32(218692)) as PolylineVertex3d;
						Point3dListAdder.Add(vertices, PolylineVertex3dPositionReader.GetPosition(polylineVertex));
					}
				}
				finally
				{
					IDisposable
						disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						ResourceDisposeInvoker.Dispose2(disposable);
					}
				}
				Point3d
					previous = vertices[ResourceConstants.ReadInt32(218696)];
				// Example: vertices (0,0,5), (3,4,9) and (3,10,0) give 5 + 6 = 11 regardless of
				// their Z values.
				for (int index = ResourceConstants.ReadInt32(218700); index < vertices.Count; index += ResourceConstants.ReadInt32(218704))
				{
					Point3d
						current = vertices[index];
					length += SquaredDistance(previous, current);
					previous = current;
				}
				// Committing only ends the read transaction here, because nothing is modified.
				TransactionCommitter.Commit(transaction);
			}
			return length;
		}

		public static double
			SquaredDistance(Point3d
				first, Point3d
				second)
		{
			// Despite its name, this takes the square root, so it returns the planar Euclidean
			// distance. For (0,0,7) and (3,4,1) it returns 5, and Z is never read.
			return Math.Sqrt((Point3dPlanarCoordinateReader.GetX(ref first) - Point3dPlanarCoordinateReader.GetX(ref second)) * (Point3dPlanarCoordinateReader.GetX(ref first) - Point3dPlanarCoordinateReader.GetX(ref second)) + (Point3dYReader.GetY(ref first) - Point3dYReader.GetY(ref second)) * (Point3dYReader.GetY(ref first) - Point3dYReader.GetY(ref second)));
		}

		/// <summary>
		/// Each early exit writes a message and returns a stored value with two origin points.
		/// Callers must check for that result before using the points.
		/// </summary>
		public static ValueTuple<double, Point2d, Point2d>
			ComputeFilletTrim(Line
				firstLine, Line
				secondLine, double tolerance)
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool
				firstCheck = LineParallelismChecker.Evaluate(firstLine, secondLine);
			LineCollinearityChecker.Evaluate(firstLine, secondLine, out bool secondCheck);
			// The parallel check runs before the collinear check, so a pair that meets both gets
			// only the first message.
			if (firstCheck)
			{
				Holder020.WriteMessage(editor, StringTable.ReadInternedString(186858));
				return new ValueTuple<double, Point2d, Point2d>(ResourceConstants.ReadDouble(219068), Point2dOriginFactory.Create(), Point2dOriginFactory.Create());
			}
			if (secondCheck)
			{
				Holder020.WriteMessage(editor, StringTable.ReadInternedString(186907));
				return new ValueTuple<double, Point2d, Point2d>(ResourceConstants.ReadDouble(219076), Point2dOriginFactory.Create(), Point2dOriginFactory.Create());
			}
			// Both lines are flattened to 2D segments by dropping Z from their start and end
			// points.
			Point3d
				linePoint = CurveStartPointReader.GetStartPoint(firstLine);
			double firstStartX = Point3dPlanarCoordinateReader.GetX(ref linePoint);
			linePoint = CurveStartPointReader.GetStartPoint(firstLine);
			Point2d
				firstStart = new Point2d(firstStartX, Point3dYReader.GetY(ref linePoint));
			linePoint = CurveEndPointReader.GetEndPoint(firstLine);
			double firstEndX = Point3dPlanarCoordinateReader.GetX(ref linePoint);
			linePoint = CurveEndPointReader.GetEndPoint(firstLine);
			LineSegment2d
				firstSegment = LineSegment2dFactory.Create(firstStart, new Point2d(firstEndX, Point3dYReader.GetY(ref linePoint)));
			linePoint = CurveStartPointReader.GetStartPoint(secondLine);
			double secondStartX = Point3dPlanarCoordinateReader.GetX(ref linePoint);
			linePoint = CurveStartPointReader.GetStartPoint(secondLine);
			Point2d
				secondStart = new Point2d(secondStartX, Point3dYReader.GetY(ref linePoint));
			linePoint = CurveEndPointReader.GetEndPoint(secondLine);
			double secondEndX = Point3dPlanarCoordinateReader.GetX(ref linePoint);
			linePoint = CurveEndPointReader.GetEndPoint(secondLine);
			LineSegment2d
				secondSegment = LineSegment2dFactory.Create(secondStart, new Point2d(secondEndX, Point3dYReader.GetY(ref linePoint)));
			Point2d[]
				intersections = LineSegment2dIntersector.IntersectWith(firstSegment, secondSegment);
			// Only a null result is treated as no intersection. An empty array passes on to the
			// corner construction.
			if (intersections == null)
			{
				Holder020.WriteMessage(editor, StringTable.ReadInternedString(186954));
				return new ValueTuple<double, Point2d, Point2d>(ResourceConstants.ReadDouble(219084), Point2dOriginFactory.Create(), Point2dOriginFactory.Create());
			}
			corner
				filletCorner = SegmentCornerFactory.Create(firstSegment, secondSegment);
			Point3d
				centerPoint = CurveStartPointReader.GetStartPoint(firstLine);
			Point3d
				secondEndPoint = CurveEndPointReader.GetEndPoint(secondLine);
			double
				halfAngle = filletCorner.halfAngle;
			Line
				bisector = EmptyLineFactory.Create();
			LineStartPointSetter.SetStartPoint(bisector, new Point3d(Point2dCoordinateReader.GetX(ref filletCorner.pointOfIntersection), Point2dXYAccessor.GetY(ref filletCorner.pointOfIntersection), ResourceConstants.ReadDouble(219092)));
			filletCorner.dySign = ResourceConstants.ReadInt32(219100);
			filletCorner.dxSign = ResourceConstants.ReadInt32(219104);
			Point3d
				offsetPoint = default(Point3d);
			// The offset point lies tolerance units from the intersection along the direction
			// halfAngle. The leg check uses it to decide whether the fillet fits.
			Point3dAssigner.Construct(ref offsetPoint, Point2dCoordinateReader.GetX(ref filletCorner.pointOfIntersection) + tolerance * Math.Cos(halfAngle), Point2dXYAccessor.GetY(ref filletCorner.pointOfIntersection) + tolerance * Math.Sin(halfAngle), ResourceConstants.ReadDouble(219108));
			LineEndPointSetter.SetEndPoint(bisector, offsetPoint);
			bool fits = FilletCornerLegChecker.Evaluate(filletCorner, tolerance, offsetPoint);
			// The check result is compared as 0 or 1 against a stored integer to choose the
			// failure branch.
			if ((fits ? 1 : 0) == ResourceConstants.ReadInt32(219116))
			{
				Holder020.WriteMessage(editor, StringTable.ReadInternedString(187017));
				return new ValueTuple<double, Point2d, Point2d>(ResourceConstants.ReadDouble(219120), Point2dOriginFactory.Create(), Point2dOriginFactory.Create());
			}
			// The arc passes through p1, the segments' intersection point and p2, with Z taken
			// from a stored constant.
			CircularArc3d
				arcGeometry = ThreePointArcFactory.Create(filletCorner.p1, new Point3d(Point2dCoordinateReader.GetX(ref filletCorner.pointOfIntersection), Point2dXYAccessor.GetY(ref filletCorner.pointOfIntersection), ResourceConstants.ReadDouble(219128)), filletCorner.p2);
			Arc2
				arc = GeArcToArcConverter.Create(arcGeometry);
			double
				ratio = (ResourceConstants.ReadDouble(219136) - ArcMeasureReader.Measure(arc)) / ResourceConstants.ReadDouble(219144);
			double
				trim = Math.Tan(ratio / ResourceConstants.ReadDouble(219152));
			Point2d
				firstTangent = Point3dTo2dConverter.ToPoint2d(filletCorner.p1);
			Point2d
				secondTangent = Point3dTo2dConverter.ToPoint2d(filletCorner.p2);
			// The tangent points are returned in 2D, so any Z on p1 and p2 is dropped.
			return new ValueTuple<double, Point2d, Point2d>(trim, firstTangent, secondTangent);
		}
	}
}
