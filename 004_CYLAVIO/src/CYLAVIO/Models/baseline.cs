/*
 * Models a straight segment between two ModelPoint values, keeping its planar length, the
 * coefficients of its line equation and Point3d copies of its ends. Three constructors fill these
 * fields from two points or from the farthest-apart pair in a list. Only the two-point form also
 * derives a direction angle and a midpoint. Update re-reads the ends from a Teigha Line and
 * rebuilds the coefficients, Point3d ends and midpoint. getSlope turns the end-to-end deltas into
 * an angle case by case, with every numeric constant read from Singletons.ResourceConstants.
 */
using Teigha.Geometry;

namespace CYLAVIO.Models
{
	public class baseline
	{
		public ModelPoint StartPnt;

		public ModelPoint EndPnt;

		/// <summary>
		/// Planar distance between the ends: the square root of the summed powers of the x and y
		/// differences, with exponents read from ResourceConstants; z plays no part in it.
		/// </summary>
		public double length;

		/// <summary>
		/// CoeffA, CoeffB and CoeffC describe the line through the ends as A*x + B*y + C = 0; for
		/// start (1,1) and end (3,2) they are 1, -2 and 1, and both ends satisfy it: 1 - 2 + 1 = 0
		/// and 3 - 4 + 1 = 0.
		/// </summary>
		public double CoeffA;

		public double CoeffB;

		public double CoeffC;

		/// <summary>
		/// point1 and point2 copy the ends' x and y into Point3d values whose z is read from
		/// ResourceConstants, not taken from the ModelPoint.
		/// </summary>
		public Point3d point1;

		public Point3d point2;

		public Point3d midPoint;

		/// <summary>
		/// angleToXAxis and angleDeg are set only by the two-point constructor; angleDeg is
		/// angleToXAxis scaled by the ratio of two stored constants.
		/// </summary>
		public double angleToXAxis;

		public double angleDeg;

		/// <summary>
		/// Fills every field; the angle and midpoint come last because they are derived from point1
		/// and point2.
		/// </summary>
		public baseline(ModelPoint pp1, ModelPoint pp2)
		{
			StartPnt = pp1;
			EndPnt = pp2;
			length = global::System.Math.Sqrt(global::System.Math.Pow(StartPnt.x - EndPnt.x, global::Singletons.ResourceConstants.ReadDouble(150100)) + global::System.Math.Pow(StartPnt.y - EndPnt.y, global::Singletons.ResourceConstants.ReadDouble(150108)));
			CoeffA = EndPnt.y - StartPnt.y;
			CoeffB = -(EndPnt.x - StartPnt.x);
			CoeffC = EndPnt.x * StartPnt.y - EndPnt.y * StartPnt.x;
			point1 = new Point3d(StartPnt.x, StartPnt.y, global::Singletons.ResourceConstants.ReadDouble(150116));
			point2 = new Point3d(EndPnt.x, EndPnt.y, global::Singletons.ResourceConstants.ReadDouble(150124));
			// The plane is anchored at point1 with a normal built from three constants, and
			// VectorAngleCalculator measures the point1-to-point2 vector against it.
			Plane plane = new Plane(point1, new Vector3d(global::Singletons.ResourceConstants.ReadDouble(150132), global::Singletons.ResourceConstants.ReadDouble(150140), global::Singletons.ResourceConstants.ReadDouble(150148)));
			Vector3d direction = global::Singletons.PointToPointVectorGetter.Invoke(ref point1, point2);
			angleToXAxis = global::Singletons.VectorAngleCalculator.Invoke(ref direction, plane);
			angleDeg = angleToXAxis * global::Singletons.ResourceConstants.ReadDouble(150156) / global::Singletons.ResourceConstants.ReadDouble(150164);
			// Each midpoint coordinate is the sum of the Point3d ends' coordinates divided by a
			// stored constant, so its z comes from the stored z values above.
			midPoint = new Point3d((global::Singletons.Point3dPlanarCoordinateReader.Invoke(ref point1) + global::Singletons.Point3dPlanarCoordinateReader.Invoke(ref point2)) / global::Singletons.ResourceConstants.ReadDouble(150172), (global::Singletons.Point3dYReader.Invoke(ref point1) + global::Singletons.Point3dYReader.Invoke(ref point2)) / global::Singletons.ResourceConstants.ReadDouble(150180), (global::Singletons.Point3dZReader.Invoke(ref point1) + global::Singletons.Point3dZReader.Invoke(ref point2)) / global::Singletons.ResourceConstants.ReadDouble(150188));
		}

		/// <summary>
		/// Sets the ends, length, coefficients and Point3d ends only; midPoint and both angles keep
		/// their default values.
		/// </summary>
		public baseline(ModelPoint pp1, ModelPoint pp2, bool old)
		{
			StartPnt = pp1;
			EndPnt = pp2;
			length = global::System.Math.Sqrt(global::System.Math.Pow(StartPnt.x - EndPnt.x, global::Singletons.ResourceConstants.ReadDouble(150196)) + global::System.Math.Pow(StartPnt.y - EndPnt.y, global::Singletons.ResourceConstants.ReadDouble(150204)));
			CoeffA = EndPnt.y - StartPnt.y;
			CoeffB = -(EndPnt.x - StartPnt.x);
			CoeffC = EndPnt.x * StartPnt.y - EndPnt.y * StartPnt.x;
			point1 = new Point3d(StartPnt.x, StartPnt.y, global::Singletons.ResourceConstants.ReadDouble(150212));
			point2 = new Point3d(EndPnt.x, EndPnt.y, global::Singletons.ResourceConstants.ReadDouble(150220));
		}

		/// <summary>
		/// Takes as ends the pair in col with the largest planar distance, then derives length,
		/// coefficients and Point3d ends as the other constructors do; midPoint and the angles stay
		/// at their defaults.
		/// </summary>
		public baseline(global::System.Collections.Generic.List<ModelPoint> col)
		{
			// The running maximum and the fallback indices start from stored constants; if no pair
			// beats that starting maximum, these indices pick the ends.
			double maxDistance = global::Singletons.ResourceConstants.ReadDouble(150228);
			int startIndex = global::Singletons.ResourceConstants.ReadInt32(150236);
			int endIndex = global::Singletons.ResourceConstants.ReadInt32(150240);
			// Each index starts at a stored value and advances by a stored step while its
			// comparison against the list count minus a stored offset matches a stored flag; the
			// count is read again on every test.
			for (int i = global::Singletons.ResourceConstants.ReadInt32(150244); (i > global::Singletons.ModelPointListCounter.Get(col) - global::Singletons.ResourceConstants.ReadInt32(150284) ? 1 : 0) == global::Singletons.ResourceConstants.ReadInt32(150288); i += global::Singletons.ResourceConstants.ReadInt32(150280))
			{
				for (int j = global::Singletons.ResourceConstants.ReadInt32(150248); (j > global::Singletons.ModelPointListCounter.Get(col) - global::Singletons.ResourceConstants.ReadInt32(150272) ? 1 : 0) == global::Singletons.ResourceConstants.ReadInt32(150276); j += global::Singletons.ResourceConstants.ReadInt32(150268))
				{
					double distance = global::System.Math.Sqrt(global::System.Math.Pow(global::Singletons.ModelPointListIndexer.Get(col, i).x - global::Singletons.ModelPointListIndexer.Get(col, j).x, global::Singletons.ResourceConstants.ReadDouble(150252)) + global::System.Math.Pow(global::Singletons.ModelPointListIndexer.Get(col, i).y - global::Singletons.ModelPointListIndexer.Get(col, j).y, global::Singletons.ResourceConstants.ReadDouble(150260)));
					// Because the comparison is strict, the first pair found at a given distance
					// is kept and later pairs at the same distance do not replace it.
					if (distance > maxDistance)
					{
						maxDistance = distance;
						startIndex = i;
						endIndex = j;
					}
				}
			}
			StartPnt = global::Singletons.ModelPointListIndexer.Get(col, startIndex);
			EndPnt = global::Singletons.ModelPointListIndexer.Get(col, endIndex);
			length = global::System.Math.Sqrt(global::System.Math.Pow(StartPnt.x - EndPnt.x, global::Singletons.ResourceConstants.ReadDouble(150292)) + global::System.Math.Pow(StartPnt.y - EndPnt.y, global::Singletons.ResourceConstants.ReadDouble(150300)));
			CoeffA = EndPnt.y - StartPnt.y;
			CoeffB = -(EndPnt.x - StartPnt.x);
			CoeffC = EndPnt.x * StartPnt.y - EndPnt.y * StartPnt.x;
			point1 = new Point3d(StartPnt.x, StartPnt.y, global::Singletons.ResourceConstants.ReadDouble(150308));
			point2 = new Point3d(EndPnt.x, EndPnt.y, global::Singletons.ResourceConstants.ReadDouble(150316));
		}

		/// <summary>
		/// Re-reads the start and end coordinates from the Line, then rebuilds the coefficients,
		/// Point3d ends and midPoint from StartPnt and EndPnt; length and the angles are not
		/// recomputed here.
		/// </summary>
		public void Update(global::Teigha.DatabaseServices.Line l)
		{
			// Each coordinate is written through a local taken from StartPnt or EndPnt, and the
			// Line's start or end point is read again for every coordinate.
			ModelPoint startForX = StartPnt;
			global::Teigha.DatabaseServices.Line line = l;
			Point3d vertex = global::Singletons.CurveStartPointReader.Get(line);
			startForX.x = global::Singletons.Point3dPlanarCoordinateReader.Invoke(ref vertex);
			ModelPoint startForY = StartPnt;
			line = l;
			vertex = global::Singletons.CurveStartPointReader.Get(line);
			startForY.y = global::Singletons.Point3dYReader.Invoke(ref vertex);
			ModelPoint startForZ = StartPnt;
			line = l;
			vertex = global::Singletons.CurveStartPointReader.Get(line);
			startForZ.Z = global::Singletons.Point3dZReader.Invoke(ref vertex);
			ModelPoint endForX = EndPnt;
			line = l;
			vertex = global::Singletons.CurveEndPointReader.Get(line);
			endForX.x = global::Singletons.Point3dPlanarCoordinateReader.Invoke(ref vertex);
			ModelPoint endForY = EndPnt;
			line = l;
			vertex = global::Singletons.CurveEndPointReader.Get(line);
			endForY.y = global::Singletons.Point3dYReader.Invoke(ref vertex);
			ModelPoint endForZ = EndPnt;
			line = l;
			vertex = global::Singletons.CurveEndPointReader.Get(line);
			endForZ.Z = global::Singletons.Point3dZReader.Invoke(ref vertex);
			// These run after all six writes, so they read StartPnt and EndPnt as they stand at
			// that point.
			CoeffA = EndPnt.y - StartPnt.y;
			CoeffB = -(EndPnt.x - StartPnt.x);
			CoeffC = EndPnt.x * StartPnt.y - EndPnt.y * StartPnt.x;
			point1 = new Point3d(StartPnt.x, StartPnt.y, global::Singletons.ResourceConstants.ReadDouble(149780));
			point2 = new Point3d(EndPnt.x, EndPnt.y, global::Singletons.ResourceConstants.ReadDouble(149788));
			midPoint = new Point3d((global::Singletons.Point3dPlanarCoordinateReader.Invoke(ref point1) + global::Singletons.Point3dPlanarCoordinateReader.Invoke(ref point2)) / global::Singletons.ResourceConstants.ReadDouble(149796), (global::Singletons.Point3dYReader.Invoke(ref point1) + global::Singletons.Point3dYReader.Invoke(ref point2)) / global::Singletons.ResourceConstants.ReadDouble(149804), (global::Singletons.Point3dZReader.Invoke(ref point1) + global::Singletons.Point3dZReader.Invoke(ref point2)) / global::Singletons.ResourceConstants.ReadDouble(149812));
		}

		/// <summary>
		/// Maps the end-minus-start deltas to an angle; the first branch whose threshold tests on
		/// dx and dy pass decides the result, and if none matches, the stored initial value is
		/// returned.
		/// </summary>
		public double getSlope()
		{
			double result = global::Singletons.ResourceConstants.ReadDouble(149820);
			double dx = EndPnt.x - StartPnt.x;
			double dy = EndPnt.y - StartPnt.y;
			// The non-short-circuit & evaluates both comparisons; this case shifts Atan(dy/dx),
			// which lies between -π/2 and π/2, by a stored offset.
			if (dx > global::Singletons.ResourceConstants.ReadDouble(149828) & dy > global::Singletons.ResourceConstants.ReadDouble(149836))
			{
				double ratio = dy / dx;
				double angle = global::System.Math.Atan(ratio);
				result = angle - global::Singletons.ResourceConstants.ReadDouble(149844);
			}
			else if (dx < global::Singletons.ResourceConstants.ReadDouble(149852) & dy < global::Singletons.ResourceConstants.ReadDouble(149860))
			{
				// This case subtracts dy/dx from the tangent of a stored constant before taking
				// Atan, then adds a stored offset to the absolute value of that Atan.
				double ratio = global::System.Math.Tan(global::Singletons.ResourceConstants.ReadDouble(149868)) - dy / dx;
				double angle = global::Singletons.AbsoluteValueCalculator.Invoke(global::System.Math.Atan(ratio)) + global::Singletons.ResourceConstants.ReadDouble(149876);
				result = angle - global::Singletons.ResourceConstants.ReadDouble(149884);
			}
			else if (dx > global::Singletons.ResourceConstants.ReadDouble(149892) & dy < global::Singletons.ResourceConstants.ReadDouble(149900))
			{
				double ratio = dy / dx;
				// Here and in the next case, the absolute value of Atan(dy/dx) is subtracted from
				// a stored constant before the final offset is applied.
				double angle = global::Singletons.ResourceConstants.ReadDouble(149908) - global::Singletons.AbsoluteValueCalculator.Invoke(global::System.Math.Atan(ratio));
				result = angle - global::Singletons.ResourceConstants.ReadDouble(149916);
			}
			else if (dx < global::Singletons.ResourceConstants.ReadDouble(149924) & dy > global::Singletons.ResourceConstants.ReadDouble(149932))
			{
				double ratio = dy / dx;
				double angle = global::Singletons.ResourceConstants.ReadDouble(149940) - global::Singletons.AbsoluteValueCalculator.Invoke(global::System.Math.Atan(ratio));
				result = angle - global::Singletons.ResourceConstants.ReadDouble(149948);
			}
			else if (dx == global::Singletons.ResourceConstants.ReadDouble(149956))
			{
				// Reached only when none of the four ratio cases matched and dx equals a stored
				// value; if both inner tests pass, the second assignment wins, and if neither
				// does, result keeps its initial value.
				if (dy > global::Singletons.ResourceConstants.ReadDouble(149964))
				{
					result = global::Singletons.ResourceConstants.ReadDouble(149988);
				}
				if (dy < global::Singletons.ResourceConstants.ReadDouble(149996))
				{
					result = global::Singletons.ResourceConstants.ReadDouble(150020);
				}
			}
			else if (dy == global::Singletons.ResourceConstants.ReadDouble(150028))
			{
				// Reached when dy equals a stored value instead; the same rules apply: the second
				// assignment overrides the first, and result keeps its initial value if neither
				// test passes.
				if (dx > global::Singletons.ResourceConstants.ReadDouble(150036))
				{
					result = global::Singletons.ResourceConstants.ReadDouble(150060);
				}
				if (dx < global::Singletons.ResourceConstants.ReadDouble(150068))
				{
					result = global::Singletons.ResourceConstants.ReadDouble(150092);
				}
			}
			return result;
		}
	}
}
