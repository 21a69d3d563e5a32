/*
 * Previews a polyline built from a seed line and a side offset from it while the user drags the
 * cursor, and reports the chosen offset distance. The constructor seeds a four-vertex polyline
 * from the line's start and end points. Each Sampler call measures the cursor's signed
 * perpendicular distance from the line. From that distance it derives a point off the line's end
 * and the start of an offset copy of the line, and Update writes those two points into the
 * polyline. GetOffsetDistance and GetEntity read the result after the jig ends, and Dispose
 * releases the seed line, so the jig takes ownership of it.
 */
using System;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace Singletons
{
	internal class OffsetPolylineJig : EntityJig, IDisposable
	{
		private Point3d _cursorPoint;

		private Point3d _basePoint;

		private Line _line;

		private Point3d _offsetPoint;

		private Teigha.Geometry.Plane _plane;

		private double _offsetDistance;

		/// <summary>
		/// The plane built from the w2o2d-transformed normal is the one Update uses to turn 3D
		/// points into vertex coordinates, so the polyline's normal and that plane stay in step.
		/// </summary>
		public OffsetPolylineJig(Line seedLine, Matrix3d w2o2d)
			: base(new Polyline())
		{
			Point3d basePoint = new Point3d(ResourceConstants.ReadDouble(62176), ResourceConstants.ReadDouble(62184), ResourceConstants.ReadDouble(62192));
			Vector3d normal = new Vector3d(ResourceConstants.ReadDouble(62200), ResourceConstants.ReadDouble(62208), ResourceConstants.ReadDouble(62216));
			normal = normal.TransformBy(w2o2d);
			_plane = new Teigha.Geometry.Plane(basePoint, normal);
			Polyline polyline = base.Entity as Polyline;
			polyline.SetDatabaseDefaults();
			polyline.Normal = normal;
			_basePoint = seedLine.EndPoint;
			_line = seedLine;
			// The four vertices alternate start, end, start, end of the seed line, keeping only X
			// and Y; Update later overwrites two of them.
			polyline.AddVertexAt(ResourceConstants.ReadInt32(62224), new Point2d(seedLine.StartPoint.X, seedLine.StartPoint.Y), ResourceConstants.ReadDouble(62228), ResourceConstants.ReadDouble(62236), ResourceConstants.ReadDouble(62244));
			polyline.AddVertexAt(ResourceConstants.ReadInt32(62252), new Point2d(seedLine.EndPoint.X, seedLine.EndPoint.Y), ResourceConstants.ReadDouble(62256), ResourceConstants.ReadDouble(62264), ResourceConstants.ReadDouble(62272));
			polyline.AddVertexAt(ResourceConstants.ReadInt32(62280), new Point2d(seedLine.StartPoint.X, seedLine.StartPoint.Y), ResourceConstants.ReadDouble(62284), ResourceConstants.ReadDouble(62292), ResourceConstants.ReadDouble(62300));
			polyline.AddVertexAt(ResourceConstants.ReadInt32(62308), new Point2d(seedLine.EndPoint.X, seedLine.EndPoint.Y), ResourceConstants.ReadDouble(62312), ResourceConstants.ReadDouble(62320), ResourceConstants.ReadDouble(62328));
		}

		protected override SamplerStatus Sampler(JigPrompts prompts)
		{
			JigPromptPointOptions jigPromptPointOptions = new JigPromptPointOptions();
			jigPromptPointOptions.UseBasePoint = ResourceConstants.ReadInt32(62084) != 0;
			jigPromptPointOptions.UserInputControls = UserInputControls.GovernedByOrthoMode;
			jigPromptPointOptions.BasePoint = _basePoint;
			jigPromptPointOptions.Message = SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(125629)));
			PromptPointResult promptPointResult = prompts.AcquirePoint(jigPromptPointOptions);
			_cursorPoint = promptPointResult.Value;
			_offsetPoint = promptPointResult.Value;
			// The closeness test runs before the status check, so a point this near the base point
			// returns NoChange whatever its prompt status.
			if (_basePoint.GetDistanceTo(promptPointResult.Value) <= ResourceConstants.ReadDouble(62088))
			{
				_cursorPoint = promptPointResult.Value;
				return SamplerStatus.NoChange;
			}
			if (promptPointResult.Status != PromptStatus.OK)
			{
				return SamplerStatus.Cancel;
			}
			_cursorPoint = promptPointResult.Value;
			_offsetDistance = ComputeSignedDistance(promptPointResult.Value, _line);
			Point3d point3d = ComputeOffsetPoint(promptPointResult.Value, _line, _offsetDistance);
			_cursorPoint = point3d;
			// The scaled distance is passed to GetOffsetCurves and is also the value later
			// returned by GetOffsetDistance.
			_offsetDistance *= ResourceConstants.ReadDouble(62108);
			DBObjectCollection dBObjectCollection = _line.GetOffsetCurves(_offsetDistance);
			Line offsetLine = dBObjectCollection[ResourceConstants.ReadInt32(62116)] as Line;
			// Only the offset line's start point is kept, and the line itself is disposed even if
			// reading that point throws.
			try
			{
				_offsetPoint = offsetLine.StartPoint;
			}
			finally
			{
				if (offsetLine != null)
				{
					offsetLine.Dispose();
				}
			}
			return SamplerStatus.OK;
		}

		protected override bool Update()
		{
			Polyline polyline = base.Entity as Polyline;
			// Both points are mapped into the 2D coordinates of the plane built in the constructor
			// before they replace the vertices at the resource-read indices.
			polyline.SetPointAt(ResourceConstants.ReadInt32(62128), _cursorPoint.Convert2d(_plane));
			polyline.SetPointAt(ResourceConstants.ReadInt32(62132), _offsetPoint.Convert2d(_plane));
			polyline.Closed = ResourceConstants.ReadInt32(62136) != 0;
			return ResourceConstants.ReadInt32(62140) != 0;
		}

		public Entity GetEntity()
		{
			return base.Entity;
		}

		/// <summary>
		/// Uses the line form a·x + b·y + c = 0 through both end points, normalised by the length
		/// of (a, b), and then negates the result. For example, a line from (0,0) to (10,0) gives
		/// a=0, b=-10, c=0, so the point (3,4) yields -40/10 = -4, returned as 4. A zero-length
		/// line makes the divisor zero, and the double result is then NaN or infinite.
		/// </summary>
		public double ComputeSignedDistance(Point3d point, Line line)
		{
			Point3d startPoint = line.StartPoint;
			Point3d endPoint = line.EndPoint;
			double a = endPoint.Y - startPoint.Y;
			double b = -(endPoint.X - startPoint.X);
			double c = endPoint.X * startPoint.Y - endPoint.Y * startPoint.X;
			double distance = (a * point.X + b * point.Y + c) / Math.Sqrt(a * a + b * b);
			return -distance;
		}

		public Point3d ComputeOffsetPoint(Point3d point, Line line, double distance)
		{
			Point3d result = default(Point3d);
			// The unit tangent is scaled by the signed distance and rotated about the line's
			// normal. It is then added to the end point, so the sign of the distance decides which
			// side the point falls on.
			Vector3d vector3d = line.GetFirstDerivative(ResourceConstants.ReadDouble(62160));
			vector3d = vector3d.GetNormal().MultiplyBy(distance);
			vector3d = vector3d.TransformBy(Teigha.Geometry.Matrix3d.Rotation(ResourceConstants.ReadDouble(62168), line.Normal, Teigha.Geometry.Point3d.Origin));
			result = line.EndPoint.Add(vector3d);
			return result;
		}

		public double GetOffsetDistance()
		{
			return _offsetDistance;
		}

		/// <summary>
		/// This disposes the seed line given to the constructor, so callers must not use that line
		/// afterwards.
		/// </summary>
		public void Dispose()
		{
			_line.Dispose();
		}
	}
}
