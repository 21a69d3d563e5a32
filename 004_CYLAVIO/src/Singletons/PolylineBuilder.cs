/*
 * Builds new polylines and arcs from existing geometry using the Teigha database and geometry
 * types. It can join a chain of polylines into one path between a start point and an end point,
 * and it can thin a polyline's vertices by segment length and change of bearing. It also makes
 * short end polylines plus a center arc along an arc, builds an arc through three points, and
 * turns a list of arcs into bulged polyline segments. Each method is static and fills a fresh
 * Polyline, inserting each vertex at a running index that it then advances. The only outside state
 * read is the active document's editor, which gives the current UCS normal and a message channel.
 * CreateArcPolylines depends on the five-argument CreateFilletArc.
 */
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

namespace Singletons
{
	/// <summary>
	/// Stateless helper class; every method takes its inputs as parameters and returns newly
	/// created geometry, leaving the input entities unchanged apart from the list copy noted in
	/// JoinPolylines.
	/// </summary>
	internal class PolylineBuilder
	{
		/// <summary>
		/// Joins pieces into one path in this order: startPoint, then the border piece from the
		/// first vertex at or after startPoint, then each middle piece, then optionally a held-back
		/// closing piece up to endPoint, and finally endPoint itself. Every vertex is flattened to
		/// 2D, and widths and bulges come from the constant table. The list order sets the path
		/// order; middle pieces are not reordered to match.
		/// </summary>
		public static Polyline JoinPolylines(List<Polyline> triangles, Point3d startPoint, Point3d endPoint)
		{
			Polyline result3dpline = EmptyPolylineFactory.CreatePolyline();
			// ConvertAll with an identity lambda returns a new List holding the same Polyline
			// references, so the Remove calls below change only this copy and never the caller's
			// list.
			var listTrianglePoly3d = triangles.ConvertAll(tmpPl => tmpPl);
			// The first vertex is startPoint's X and Y; its Z is dropped because the lightweight
			// polyline is planar.
			PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, ResourceConstants.ReadInt32(95572), new Point2d(Point3dPlanarCoordinateReader.GetX(ref startPoint), Point3dYReader.GetY(ref startPoint)), ResourceConstants.ReadDouble(95576), ResourceConstants.ReadDouble(95584), ResourceConstants.ReadDouble(95592));
			// The border piece is read by a constant index and then removed from the copy, so the
			// foreach over the middle pieces does not add it a second time.
			var borderPoly = PolylineListItemGetter.GetItem(listTrianglePoly3d, ResourceConstants.ReadInt32(95600));
			PolylineListRemover.Remove(listTrianglePoly3d, borderPoly);
			Polyline _1thPart = EmptyPolylineFactory.CreatePolyline();
			// The count test is turned into 1 or 0 and compared with a constant. When it passes,
			// the piece at count minus a constant offset is set aside as the closing piece and
			// removed. Otherwise _1thPart stays an empty polyline with zero vertices, and the
			// check before the tail sees that.
			if ((PolylineListCounter.GetCount(listTrianglePoly3d) < ResourceConstants.ReadInt32(95604) ? 1 : 0) == ResourceConstants.ReadInt32(95608))
			{
				_1thPart = PolylineListItemGetter.GetItem(listTrianglePoly3d, PolylineListCounter.GetCount(listTrianglePoly3d) - ResourceConstants.ReadInt32(95612));
				PolylineListRemover.Remove(listTrianglePoly3d, _1thPart);
			}

			// breakPoint is the insertion index for the next vertex in result3dpline; every add is
			// followed by an increment, so vertices land in the order they are visited.
			int breakPoint = ResourceConstants.ReadInt32(95616);
			Point2d beforePoint3d = new Point2d();
			Point2d _2ndPoint = new Point2d();
			try
			{
				// For a polyline, the integer part of a curve parameter is the index of the
				// segment's start vertex, so Ceiling gives the first vertex at or after
				// startPoint. For example, a parameter of 2.4 gives 3, while a startPoint exactly
				// on vertex 2 gives 2 and includes that vertex.
				int startIndex = System.Convert.ToInt32(System.Math.Ceiling(CurveParameterAtPointReader.GetParameterAtPoint(borderPoly, startPoint)));
				for (int i = startIndex; i < PolylineVertexCounter.GetNumberOfVertices(borderPoly); i += ResourceConstants.ReadInt32(95648))
				{
					PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(borderPoly, i), ResourceConstants.ReadDouble(95620), ResourceConstants.ReadDouble(95628), ResourceConstants.ReadDouble(95636));
					breakPoint += ResourceConstants.ReadInt32(95644);
				}
			}
			catch (Teigha.Runtime.Exception)
			{
				// GetParameterAtPoint throws a Teigha runtime exception when it cannot place
				// startPoint on the border, for example when the point is off the curve. In that
				// case the border is copied from a fixed constant index up to its last vertex.
				for (int j = ResourceConstants.ReadInt32(95652); j < PolylineVertexCounter.GetNumberOfVertices(borderPoly); j += ResourceConstants.ReadInt32(95684))
				{
					PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(borderPoly, j), ResourceConstants.ReadDouble(95656), ResourceConstants.ReadDouble(95664), ResourceConstants.ReadDouble(95672));
					breakPoint += ResourceConstants.ReadInt32(95680);
				}
			}
			// _2ndPoint holds the end of the piece just appended; each following piece is compared
			// against it to decide how it joins.
			_2ndPoint = PolylinePoint2dAtIndexGetter.GetPoint2dAt(borderPoly, PolylineVertexCounter.GetNumberOfVertices(borderPoly) - ResourceConstants.ReadInt32(95688));
			foreach (Polyline iter in listTrianglePoly3d)
			{
				// The piece's leading vertex, read at a constant index, is compared with the
				// previous end using the geometry tolerance, not exact equality.
				beforePoint3d = PolylinePoint2dAtIndexGetter.GetPoint2dAt(iter, ResourceConstants.ReadInt32(95692));
				if (Point2dToleranceComparer.IsEqualTo(_2ndPoint, beforePoint3d))
				{
					// Both branches copy the piece's vertices in order; they differ only in the
					// constant-table values each one reads for start index, step, bulge and
					// widths.
					for (int j = ResourceConstants.ReadInt32(95696); j < PolylineVertexCounter.GetNumberOfVertices(iter); j += ResourceConstants.ReadInt32(95728))
					{
						PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(iter, j), ResourceConstants.ReadDouble(95700), ResourceConstants.ReadDouble(95708), ResourceConstants.ReadDouble(95716));
						breakPoint += ResourceConstants.ReadInt32(95724);
					}
				}
				else
				{
					for (int k = ResourceConstants.ReadInt32(95732); k < PolylineVertexCounter.GetNumberOfVertices(iter); k += ResourceConstants.ReadInt32(95764))
					{
						PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(iter, k), ResourceConstants.ReadDouble(95736), ResourceConstants.ReadDouble(95744), ResourceConstants.ReadDouble(95752));
						breakPoint += ResourceConstants.ReadInt32(95760);
					}
				}
				// The link point moves on to this piece's end, so the next piece is tested against
				// it, not against the border.
				_2ndPoint = PolylinePoint2dAtIndexGetter.GetPoint2dAt(iter, PolylineVertexCounter.GetNumberOfVertices(iter) - ResourceConstants.ReadInt32(95768));
			}

			// The tail runs only when a closing piece was set aside and has more vertices than a
			// constant. An empty _1thPart therefore skips both the closing vertices and the final
			// endPoint.
			if (PolylineVertexCounter.GetNumberOfVertices(_1thPart) > ResourceConstants.ReadInt32(95772))
			{
				beforePoint3d = PolylinePoint2dAtIndexGetter.GetPoint2dAt(_1thPart, ResourceConstants.ReadInt32(95776));
				try
				{
					// Floor of endPoint's parameter gives the last vertex at or before endPoint.
					// For example, 5.7 gives 5, so vertices past endPoint are not copied, and
					// endPoint itself is added after the loop.
					int endIndex = System.Convert.ToInt32(System.Math.Floor(CurveParameterAtPointReader.GetParameterAtPoint(_1thPart, endPoint)));
					// The gap between the previous end and the closing piece's leading vertex
					// picks one of two loops; the loops read different constant-table entries.
					Vector2d direction = Point2dSubtractor.Subtract(_2ndPoint, beforePoint3d);
					if (AbsoluteValueCalculator.Abs(Vector2dLengthReader.Measure(ref direction)) > ResourceConstants.ReadDouble(95780))
					{
						// The loop condition turns l > endIndex into 1 or 0 and keeps running
						// while that matches a constant. The direction and stop point therefore
						// depend on the start index and the step read from the table.
						for (int l = ResourceConstants.ReadInt32(95788); (l > endIndex ? 1 : 0) == ResourceConstants.ReadInt32(95824); l += ResourceConstants.ReadInt32(95820))
						{
							PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(_1thPart, l), ResourceConstants.ReadDouble(95792), ResourceConstants.ReadDouble(95800), ResourceConstants.ReadDouble(95808));
							breakPoint += ResourceConstants.ReadInt32(95816);
						}
					}
					else
					{
						for (int l = ResourceConstants.ReadInt32(95828); (l > endIndex ? 1 : 0) == ResourceConstants.ReadInt32(95864); l += ResourceConstants.ReadInt32(95860))
						{
							PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(_1thPart, l), ResourceConstants.ReadDouble(95832), ResourceConstants.ReadDouble(95840), ResourceConstants.ReadDouble(95848));
							breakPoint += ResourceConstants.ReadInt32(95856);
						}
					}
				}
				catch (Teigha.Runtime.Exception)
				{
					// When endPoint cannot be placed on the closing piece, the fallback copies it
					// up to its vertex count instead of stopping at endIndex, which was never
					// computed on this path.
					Vector2d direction = Point2dSubtractor.Subtract(_2ndPoint, beforePoint3d);
					if (AbsoluteValueCalculator.Abs(Vector2dLengthReader.Measure(ref direction)) > ResourceConstants.ReadDouble(95868))
					{
						for (int l = ResourceConstants.ReadInt32(95876); l < PolylineVertexCounter.GetNumberOfVertices(_1thPart); l += ResourceConstants.ReadInt32(95908))
						{
							PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(_1thPart, l), ResourceConstants.ReadDouble(95880), ResourceConstants.ReadDouble(95888), ResourceConstants.ReadDouble(95896));
							breakPoint += ResourceConstants.ReadInt32(95904);
						}
					}
					else
					{
						for (int l = ResourceConstants.ReadInt32(95912); l < PolylineVertexCounter.GetNumberOfVertices(_1thPart); l += ResourceConstants.ReadInt32(95944))
						{
							PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(_1thPart, l), ResourceConstants.ReadDouble(95916), ResourceConstants.ReadDouble(95924), ResourceConstants.ReadDouble(95932));
							breakPoint += ResourceConstants.ReadInt32(95940);
						}
					}
				}
				// endPoint closes the path only inside the tail branch; without a closing piece,
				// the result ends at the last vertex of the last middle piece.
				PolylineVertexAtIndexAdder.AddVertexAt(result3dpline, breakPoint, Point3dTo2dConverter.ToPoint2d(endPoint), ResourceConstants.ReadDouble(95948), ResourceConstants.ReadDouble(95956), ResourceConstants.ReadDouble(95964));
			}
			return result3dpline;
		}

		/// <summary>
		/// Thins a polyline by looking at sliding triples of points held in a Point3dCollection.
		/// For each triple it either removes the middle point or moves the window on. The surviving
		/// points are then written into a new polyline with constant bulge and widths. maxLength
		/// limits the first segment of a triple, and maxAngle limits the turn between its two
		/// bearings.
		/// </summary>
		public static Polyline SimplifyPolyline(Polyline polyline, double maxLength, double maxAngle)
		{
			Polyline resultPolyline = EmptyPolylineFactory.CreatePolyline();
			// isUpperNodes is simply the vertex count; it bounds the copy loop and gives the index
			// of the last vertex.
			int isUpperNodes = PolylineVertexCounter.GetNumberOfVertices(polyline);
			Point3dCollection bulgeStartEnd = Point3dCollectionFactory.CreatePointCollection();
			Point2d firstPoint = PolylinePoint2dAtIndexGetter.GetPoint2dAt(polyline, ResourceConstants.ReadInt32(95972));
			Point2d endPoint = PolylinePoint2dAtIndexGetter.GetPoint2dAt(polyline, isUpperNodes - ResourceConstants.ReadInt32(95976));
			// The working collection copies the polyline's 3D vertices; removals below act on it
			// only, and the input polyline is not edited.
			for (int i = ResourceConstants.ReadInt32(95984); i < isUpperNodes; i += ResourceConstants.ReadInt32(95988))
			{
				Point3dCollectionAppender.Add(bulgeStartEnd, PolylinePoint3dAtIndexGetter.GetPoint3dAt(polyline, i));
			}
			Point3d gg = default(Point3d);
			Point3dAssigner.InitPoint3d(ref gg, Point2dCoordinateReader.GetX(ref firstPoint), Point2dXYAccessor.GetY(ref firstPoint), ResourceConstants.ReadDouble(95992));
			Point3d gh = default(Point3d);
			Point3dAssigner.InitPoint3d(ref gh, Point2dCoordinateReader.GetX(ref endPoint), Point2dXYAccessor.GetY(ref endPoint), ResourceConstants.ReadDouble(96000));
			int i3 = ResourceConstants.ReadInt32(96008);
			// Each pass either shrinks the collection by one or advances i3, so count minus i3
			// falls every time and the loop ends once fewer points than the constant margin remain
			// ahead of i3.
			while (Point3dCollectionCounter.GetCount(bulgeStartEnd) - i3 > ResourceConstants.ReadInt32(96076))
			{
				// firstPoint3d, gh and gg form the triple, with gh as the candidate for removal;
				// gg and gh are overwritten here whatever they were set to above.
				Point3d firstPoint3d = CollectionItemGetter.GetItem(bulgeStartEnd, i3);
				gh = CollectionItemGetter.GetItem(bulgeStartEnd, i3 + ResourceConstants.ReadInt32(96012));
				gg = CollectionItemGetter.GetItem(bulgeStartEnd, i3 + ResourceConstants.ReadInt32(96016));
				double gLongtitudeFirstPoint = PlanBearingCalculator.GetAngle(firstPoint3d, gh);
				double gLongtitudeEndPoint = PlanBearingCalculator.GetAngle(gh, gg);
				double length;
				// Bearings lie on a circular scale. When they differ by more than a constant, the
				// turn is measured across the wrap as min plus the constant minus max. For
				// example, with bearings 0.1 and 6.2 and constant C, the turn is 0.1 + (C − 6.2).
				// Despite its name, length holds this turn angle and not a distance.
				if (AbsoluteValueCalculator.Abs(gLongtitudeFirstPoint - gLongtitudeEndPoint) > ResourceConstants.ReadDouble(96036))
				{
					length = SmallerValuePicker.Min(gLongtitudeFirstPoint, gLongtitudeEndPoint) + (ResourceConstants.ReadDouble(96044) - DoubleMaximumPicker.Max(gLongtitudeFirstPoint, gLongtitudeEndPoint));
				}
				else
				{
					length = AbsoluteValueCalculator.Abs(gLongtitudeFirstPoint - gLongtitudeEndPoint);
				}
				int removeFlag;
				// When the raw bearing difference is below a constant, the triple counts as
				// straight and removeFlag takes a fixed constant. Otherwise the decision depends
				// on segment length and turn.
				if (!(AbsoluteValueCalculator.Abs(gLongtitudeFirstPoint - gLongtitudeEndPoint) < ResourceConstants.ReadDouble(96052)))
				{
					Vector3d segmentVector = Point3dSubtractor.Subtract(firstPoint3d, gh);
					// A first segment longer than maxLength sets removeFlag from a constant.
					// Otherwise the flag is 1 when the comparison of the turn with maxAngle, as 1
					// or 0, equals a constant.
					removeFlag = !(Vector3dLengthReader.GetLength(ref segmentVector) <= maxLength)
						? ResourceConstants.ReadInt32(96064)
						: ((!(length <= maxAngle) ? 1 : 0) == ResourceConstants.ReadInt32(96060) ? 1 : 0);
				}
				else
				{
					removeFlag = ResourceConstants.ReadInt32(96068);
				}
				if (removeFlag != 0)
				{
					// The middle point is removed by value and i3 stays put, so the next pass
					// tests the same first point against the next two survivors.
					Point3dCollectionRemover.Remove(bulgeStartEnd, gh);
				}
				else
				{
					i3 += ResourceConstants.ReadInt32(96072);
				}
			}
			// resultPolyline is created again, so the empty one made at the start is replaced;
			// vertices are added in collection order, with Z dropped.
			resultPolyline = EmptyPolylineFactory.CreatePolyline();
			int breakPointSet = ResourceConstants.ReadInt32(96080);
			foreach (Point3d iter in bulgeStartEnd)
			{
				Point3d vertex = iter;
				PolylineVertexAtIndexAdder.AddVertexAt(resultPolyline, breakPointSet, new Point2d(Point3dPlanarCoordinateReader.GetX(ref vertex), Point3dYReader.GetY(ref vertex)), ResourceConstants.ReadDouble(96084), ResourceConstants.ReadDouble(96092), ResourceConstants.ReadDouble(96100));
				breakPointSet += ResourceConstants.ReadInt32(96108);
			}
			return resultPolyline;
		}

		/// <summary>
		/// Returns straight end pieces and a center arc for an arc drawn with the given width. The
		/// center arc runs between the points inset by width times a constant from each end,
		/// through the point at the arc length divided by a constant. direction is matched against
		/// three interned strings: the first gives a start piece, the second an end piece, the
		/// third both. Any other value returns an empty list with the arc.
		/// </summary>
		public static (List<Polyline> backBonePolylines, Arc backBoneArc) CreateArcPolylines(Arc arc, string direction, double width)
		{
			var backBonePolylines = PolylineListFactory.CreateList();
			Polyline firstPart = EmptyPolylineFactory.CreatePolyline();
			Polyline secondPart = EmptyPolylineFactory.CreatePolyline();
			// Arguments map as inset start point, inset end point, the arc's radius, the arc's
			// center, and a point partway along the arc; the five-argument overload builds the
			// returned arc through the first, fifth and second of these.
			Arc filletArc = CreateFilletArc(CurvePointAtDistanceGetter.GetPointAtDist(arc, width * ResourceConstants.ReadDouble(96112)), CurvePointAtDistanceGetter.GetPointAtDist(arc, ArcLengthCalculator.GetLength(arc) - width * ResourceConstants.ReadDouble(96120)), ArcRadiusGetter.GetRadius(arc), ArcCenterReader.GetCenter(arc),
			CurvePointAtDistanceGetter.GetPointAtDist(arc, ArcLengthCalculator.GetLength(arc) / ResourceConstants.ReadDouble(96128)));

			if (TextEqualityTester.AreEqual(direction, StringTable.ReadInternedString(141965)))
			{
				// In AddVertexAt the last two numbers are start and end width, so here the segment
				// leaving the arc start ends at the given width. In the end piece, width is
				// instead the start width of the segment leaving the inset point.
				PolylineVertexAtIndexAdder.AddVertexAt(firstPart, ResourceConstants.ReadInt32(96136), Point3dTo2dConverter.ToPoint2d(CurveStartPointReader.GetStartPoint(arc)), ResourceConstants.ReadDouble(96140), ResourceConstants.ReadDouble(96148), width);
				var pointOnArc = CurvePointAtDistanceGetter.GetPointAtDist(arc, width * ResourceConstants.ReadDouble(96156));
				PolylineVertexAtIndexAdder.AddVertexAt(firstPart, ResourceConstants.ReadInt32(96164), Point3dTo2dConverter.ToPoint2d(pointOnArc), ResourceConstants.ReadDouble(96168), ResourceConstants.ReadDouble(96176), ResourceConstants.ReadDouble(96184));
				PolylineListAppender.Add(backBonePolylines, firstPart);
			}
			else if (TextEqualityTester.AreEqual(direction, StringTable.ReadInternedString(125307)))
			{
				var pointOnArc = CurveStartPointReader.GetStartPoint(arc);
				// The start point read just above is overwritten; the end piece runs from the
				// point inset by width times a constant from the arc end to the arc end.
				pointOnArc = CurvePointAtDistanceGetter.GetPointAtDist(arc, ArcLengthCalculator.GetLength(arc) - width * ResourceConstants.ReadDouble(96192));
				PolylineVertexAtIndexAdder.AddVertexAt(firstPart, ResourceConstants.ReadInt32(96200), Point3dTo2dConverter.ToPoint2d(pointOnArc), ResourceConstants.ReadDouble(96204), width, ResourceConstants.ReadDouble(96212));
				PolylineVertexAtIndexAdder.AddVertexAt(firstPart, ResourceConstants.ReadInt32(96220), Point3dTo2dConverter.ToPoint2d(CurveEndPointReader.GetEndPoint(arc)), ResourceConstants.ReadDouble(96224), ResourceConstants.ReadDouble(96232), ResourceConstants.ReadDouble(96240));
				PolylineListAppender.Add(backBonePolylines, firstPart);
			}
			else if (TextEqualityTester.AreEqual(direction, StringTable.ReadInternedString(71086)))
			{
				PolylineVertexAtIndexAdder.AddVertexAt(firstPart, ResourceConstants.ReadInt32(96248), Point3dTo2dConverter.ToPoint2d(CurveStartPointReader.GetStartPoint(arc)), ResourceConstants.ReadDouble(96252), ResourceConstants.ReadDouble(96260), width);
				var pointOnArc = CurvePointAtDistanceGetter.GetPointAtDist(arc, width * ResourceConstants.ReadDouble(96268));
				PolylineVertexAtIndexAdder.AddVertexAt(firstPart, ResourceConstants.ReadInt32(96276), Point3dTo2dConverter.ToPoint2d(pointOnArc), ResourceConstants.ReadDouble(96280), ResourceConstants.ReadDouble(96288), ResourceConstants.ReadDouble(96296));
				PolylineListAppender.Add(backBonePolylines, firstPart);

				pointOnArc = CurvePointAtDistanceGetter.GetPointAtDist(arc, ArcLengthCalculator.GetLength(arc) - width * ResourceConstants.ReadDouble(96304));
				PolylineVertexAtIndexAdder.AddVertexAt(secondPart, ResourceConstants.ReadInt32(96312), Point3dTo2dConverter.ToPoint2d(pointOnArc), ResourceConstants.ReadDouble(96316), width, ResourceConstants.ReadDouble(96324));
				PolylineVertexAtIndexAdder.AddVertexAt(secondPart, ResourceConstants.ReadInt32(96332), Point3dTo2dConverter.ToPoint2d(CurveEndPointReader.GetEndPoint(arc)), ResourceConstants.ReadDouble(96336), ResourceConstants.ReadDouble(96344), ResourceConstants.ReadDouble(96352));
				PolylineListAppender.Add(backBonePolylines, secondPart);
			}
			return (backBonePolylines, filletArc);
		}

		/// <summary>
		/// Returns an arc through point1, perpenDicularP3d and point2, with the current UCS Z axis
		/// as the normal for the helper circles. The circles of radius d90degree around point1,
		/// point2 and singleDataP3d are built and disposed, but they do not feed the returned Arc.
		/// </summary>
		public static Arc CreateFilletArc(Point3d point1, Point3d point2, double d90degree, Point3d singleDataP3d, Point3d perpenDicularP3d)
		{
			Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Editor ed = SingletonHolder1052.GetEditor(doc);
			Arc _3rdArc = null;
			Matrix3d m3d = CurrentUcsMatrixGetter.GetCurrentUserCoordinateSystem(ed);
			CoordinateSystem3d coordinateSystem = MatrixCoordinateSystemGetter.GetCoordinateSystem3d(ref m3d);
			Vector3d norm = CoordinateSystemZAxisReader.GetZAxis(ref coordinateSystem);
			CircularArc3d circularArc1 = CircularArc3dFactory.CreateCircularArc(point1, norm, d90degree);
			CircularArc3d circularArc2 = CircularArc3dFactory.CreateCircularArc(point2, norm, d90degree);
			Point3d[] intersectPoints = CircularArcIntersector.IntersectWith(circularArc1, circularArc2);
			DisposableReleaser.Dispose(circularArc1);
			DisposableReleaser.Dispose(circularArc2);
			CircularArc3d circularArc3;
			circularArc3 = CircularArc3dFactory.CreateCircularArc(singleDataP3d, norm, d90degree);
			double l1 = ArcDistanceCalculator.GetDistanceTo(circularArc3, point1);
			double l2 = ArcDistanceCalculator.GetDistanceTo(circularArc3, point2);
			double l12 = (l1 + l2) * ResourceConstants.ReadDouble(96360);
			DisposableReleaser.Dispose(circularArc3);

			CircularArc3d arc = ThreePointArcFactory.CreateThreePointArc(point1, perpenDicularP3d, point2);
			// A CircularArc3d measures its angles from its reference vector, while the Arc entity
			// measures them from an axis derived from center and normal. Adding the angle between
			// the two to both the start and end angles keeps the sweep and places the Arc where
			// the geometric arc lies.
			Vector3d vSub = ArcReferenceVectorGetter.GetReferenceVector(arc);
			double _RestRadious = VectorAngleCalculator.GetAngleTo(ref vSub, ArcPlaneXAxisCalculator.GetVector
				(CircularArcCenterReader.GetCenter(arc), CircularArcNormalReader.GetNormal(arc)));
			_3rdArc = CenterNormalArcFactory.CreateArc(CircularArcCenterReader.GetCenter(arc), CircularArcNormalReader.GetNormal(arc),
				CircularArcRadiusReader.GetRadius(arc), CircularArcStartAngleReader.GetStartAngle(arc) + _RestRadious, ArcEndAngleGetter.GetEndAngle(arc) + _RestRadious);
			return _3rdArc;
		}

		/// <summary>
		/// Like the five-argument overload, but it first intersects circles of radius d90degree
		/// around point1 and point2. It writes a message and returns null when the intersection is
		/// null or has fewer points than a constant. The returned arc passes through point1,
		/// singleDataP3d and point2.
		/// </summary>
		public static Arc CreateFilletArc(Point3d point1, Point3d point2, double d90degree, Point3d singleDataP3d)
		{
			Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Editor ed = SingletonHolder1052.GetEditor(doc);
			Arc _3rdArc = null;
			Matrix3d m3d = CurrentUcsMatrixGetter.GetCurrentUserCoordinateSystem(ed);
			CoordinateSystem3d coordinateSystem = MatrixCoordinateSystemGetter.GetCoordinateSystem3d(ref m3d);
			Vector3d norm = CoordinateSystemZAxisReader.GetZAxis(ref coordinateSystem);
			CircularArc3d circularArc1 = CircularArc3dFactory.CreateCircularArc(point1, norm, d90degree);
			CircularArc3d circularArc2 = CircularArc3dFactory.CreateCircularArc(point2, norm, d90degree);
			Point3d[] intersectPoints = CircularArcIntersector.IntersectWith(circularArc1, circularArc2);
			DisposableReleaser.Dispose(circularArc1);
			DisposableReleaser.Dispose(circularArc2);
			// Callers must handle a null result here; the null check comes first so the Length
			// test never runs on a null array.
			if (intersectPoints == null || intersectPoints.Length < ResourceConstants.ReadInt32(96368))
			{
				Holder020.WriteMessage(ed, StringTable.ReadInternedString(141976));
				return _3rdArc;
			}
			Point3d p3d = intersectPoints[ResourceConstants.ReadInt32(96372)];
			Vector3d vSub1 = Point3dSubtractor.Subtract(point1, p3d);
			Vector3d vSub2 = Point3dSubtractor.Subtract(point2, p3d);
			// The sign of the cross product of the two vectors from the candidate center,
			// projected on the normal, shows which way point1 turns to point2. When it falls below
			// a constant, the other intersection is taken, so the choice of center follows that
			// orientation.
			Vector3d VCross3 = VectorCrossProductCalculator.CrossProduct(ref vSub1, vSub2);
			if (Vector3dDotCalculator.DotProduct(ref VCross3, norm) < ResourceConstants.ReadDouble(96376))
			{
				p3d = intersectPoints[ResourceConstants.ReadInt32(96384)];
			}
			CircularArc3d circularArc3 = CircularArc3dFactory.CreateCircularArc(p3d, norm, d90degree);
			double l1 = ArcDistanceCalculator.GetDistanceTo(circularArc3, point1);
			double l2 = ArcDistanceCalculator.GetDistanceTo(circularArc3, point2);
			double l12 = (l1 + l2) * ResourceConstants.ReadDouble(96388);
			DisposableReleaser.Dispose(circularArc3);

			CircularArc3d arc = ThreePointArcFactory.CreateThreePointArc(point1, singleDataP3d, point2);
			// VCross3 is reused to hold the three-point arc's reference vector; its cross-product
			// value is no longer needed.
			VCross3 = ArcReferenceVectorGetter.GetReferenceVector(arc);
			double _RestRadious = VectorAngleCalculator.GetAngleTo(ref VCross3, ArcPlaneXAxisCalculator.GetVector
				(CircularArcCenterReader.GetCenter(arc), CircularArcNormalReader.GetNormal(arc)));
			_3rdArc = CenterNormalArcFactory.CreateArc(CircularArcCenterReader.GetCenter(arc), CircularArcNormalReader.GetNormal(arc),
				CircularArcRadiusReader.GetRadius(arc), CircularArcStartAngleReader.GetStartAngle(arc) + _RestRadious, ArcEndAngleGetter.GetEndAngle(arc) + _RestRadious);
			return _3rdArc;
		}

		/// <summary>
		/// Converts arcs to polyline vertices, two per arc, with the arc's curvature stored as a
		/// bulge on the start vertex. In one mode, chosen by comparing useBreakline with a
		/// constant, the chain is framed by sourcePolyline's first and last points and clockwise
		/// arcs get negated bulges. In the other mode there is no frame and no sign change, and the
		/// closed flag is set.
		/// </summary>
		public static Polyline ArcsToPolyline(List<Arc> arcs, bool useBreakline, Polyline sourcePolyline)
		{
			Polyline tranformed = EmptyPolylineFactory.CreatePolyline();
			if ((useBreakline ? 1 : 0) == ResourceConstants.ReadInt32(96396))
			{
				int breakPoint = ResourceConstants.ReadInt32(96400);
				// The leading vertex is sourcePolyline's vertex at a constant index and sits at
				// its own constant insertion index, ahead of breakPoint's start value.
				PolylineVertexAtIndexAdder.AddVertexAt(tranformed, ResourceConstants.ReadInt32(96404), PolylinePoint2dAtIndexGetter.GetPoint2dAt(sourcePolyline, ResourceConstants.ReadInt32(96408)), ResourceConstants.ReadDouble(96412), ResourceConstants.ReadDouble(96420), ResourceConstants.ReadDouble(96428));
				for (int i = ResourceConstants.ReadInt32(96436); i < ArcListCounter.GetCount(arcs); i += ResourceConstants.ReadInt32(96500))
				{
					Point3d dPoint = CurveStartPointReader.GetStartPoint(ArcListItemGetter.GetItem(arcs, i));
					// The start point is read twice, once for X and once for Y; both reads come
					// from the same arc, so they describe the same point.
					double ug = Point3dPlanarCoordinateReader.GetX(ref dPoint);
					dPoint = CurveStartPointReader.GetStartPoint(ArcListItemGetter.GetItem(arcs, i));
					Point2d firstPoint = default(Point2d);
					Point2dAssigner.InitPoint2d(ref firstPoint, ug, Point3dYReader.GetY(ref dPoint));
					dPoint = CurveEndPointReader.GetEndPoint(ArcListItemGetter.GetItem(arcs, i));
					double ug1 = Point3dPlanarCoordinateReader.GetX(ref dPoint);
					dPoint = CurveEndPointReader.GetEndPoint(ArcListItemGetter.GetItem(arcs, i));
					Point2d endPoint = default(Point2d);
					Point2dAssigner.InitPoint2d(ref endPoint, ug1, Point3dYReader.GetY(ref dPoint));
					// The bulge is the tangent of the arc's total angle divided by a constant. A
					// polyline bulge's sign sets the turning side, so negating it for clockwise
					// arcs mirrors the curve across its chord.
					double bulge = System.Math.Tan(ArcMeasureReader.GetTotalAngle(ArcListItemGetter.GetItem(arcs, i)) / ResourceConstants.ReadDouble(96440));
					if ((ArcClockwiseChecker.IsClockwise(ArcListItemGetter.GetItem(arcs, i)) ? 1 : 0) == ResourceConstants.ReadInt32(96448))
					{
						bulge = -bulge;
					}
					PolylineVertexAtIndexAdder.AddVertexAt(
						tranformed, breakPoint, firstPoint, bulge, ResourceConstants.ReadDouble(96452), ResourceConstants.ReadDouble(96460));
					// The end vertex goes a constant step after the start vertex, and breakPoint
					// then moves by its own constant, so the two increments together decide how
					// consecutive arcs' vertices interleave.
					PolylineVertexAtIndexAdder.AddVertexAt(
						tranformed, breakPoint + ResourceConstants.ReadInt32(96468), endPoint,
						ResourceConstants.ReadDouble(96472), ResourceConstants.ReadDouble(96480), ResourceConstants.ReadDouble(96488));
					breakPoint += ResourceConstants.ReadInt32(96496);
				}
				// The final vertex copies sourcePolyline's vertex at count minus a constant, at
				// the current breakPoint after all arcs.
				PolylineVertexAtIndexAdder.AddVertexAt(tranformed, breakPoint, PolylinePoint2dAtIndexGetter.GetPoint2dAt(sourcePolyline, PolylineVertexCounter.GetNumberOfVertices(sourcePolyline) - ResourceConstants.ReadInt32(96504)), ResourceConstants.ReadDouble(96508), ResourceConstants.ReadDouble(96516), ResourceConstants.ReadDouble(96524));
			}
			else
			{
				int breakPointVertex = ResourceConstants.ReadInt32(96532);
				for (int i = ResourceConstants.ReadInt32(96536); i < ArcListCounter.GetCount(arcs); i += ResourceConstants.ReadInt32(96596))
				{
					Point3d fp = CurveStartPointReader.GetStartPoint(ArcListItemGetter.GetItem(arcs, i));
					// first Point
					double ug01 = Point3dPlanarCoordinateReader.GetX(ref fp);
					fp = CurveStartPointReader.GetStartPoint(ArcListItemGetter.GetItem(arcs, i));
					Point2d fp1 = default(Point2d);
					Point2dAssigner.InitPoint2d(ref fp1, ug01, Point3dYReader.GetY(ref fp));
					// endPoint
					fp = CurveEndPointReader.GetEndPoint(ArcListItemGetter.GetItem(arcs, i));
					double ug11 = Point3dPlanarCoordinateReader.GetX(ref fp);
					fp = CurveEndPointReader.GetEndPoint(ArcListItemGetter.GetItem(arcs, i));
					Point2d fp2 = default(Point2d);
					Point2dAssigner.InitPoint2d(ref fp2, ug11, Point3dYReader.GetY(ref fp));
					double bulge = System.Math.Tan(ArcMeasureReader.GetTotalAngle(ArcListItemGetter.GetItem(arcs, i)) / ResourceConstants.ReadDouble(96540));
					PolylineVertexAtIndexAdder.AddVertexAt(
						tranformed, breakPointVertex, fp1, bulge, ResourceConstants.ReadDouble(96548), ResourceConstants.ReadDouble(96556));
					PolylineVertexAtIndexAdder.AddVertexAt(
						tranformed, breakPointVertex + ResourceConstants.ReadInt32(96564), fp2,
						ResourceConstants.ReadDouble(96568), ResourceConstants.ReadDouble(96576), ResourceConstants.ReadDouble(96584));
					breakPointVertex += ResourceConstants.ReadInt32(96592);
				}
				// Closure is set from a constant compared with zero; when closed, the polyline
				// adds a segment from its last vertex back to its first.
				PolylineClosureLinetypeSetter.SetClosed(tranformed, ResourceConstants.ReadInt32(96600) != 0);
			}
			return tranformed;
		}
	}
}
