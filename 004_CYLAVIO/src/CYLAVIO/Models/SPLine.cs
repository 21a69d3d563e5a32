/*
 * Keeps a line segment as plain start and end points, together with a length, a colour index and a
 * delta vector. Most geometric operations build a temporary Teigha Line with toLine, call that
 * Line's method, then either return the result or copy the new endpoints back. Length and Delta
 * are set when the object is constructed, and only some operations refresh them afterwards.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
namespace CYLAVIO.Models {
	public class SPLine{
		public SPLine() {}
		public SPLine(Point3d StartPoint, Point3d EndPoint) {
			this.StartPoint = StartPoint;
			this.EndPoint = EndPoint;
            Length = StartPoint.DistanceTo(EndPoint);
            Delta = EndPoint - StartPoint;
		}
		public SPLine(Line l){
			StartPoint = l.StartPoint;
			EndPoint = l.EndPoint;
            Length = StartPoint.DistanceTo(EndPoint);
            Delta = l.Delta;
        }
        public Point3d StartPoint {get; set;}
		public Point3d EndPoint {get; set;}
		public double Length {get; private set;}
		public int ColorIndex { get; set; }
		public Vector3d Delta { get; set; }
		/// <summary>
		/// Offsets the segment sideways by distance d and takes the first offset curve returned;
		/// Length is recomputed but Delta keeps its old value.
		/// </summary>
		public void Move(double d) {
			using (var l_ = toLine())
			using (var c_ = l_.GetOffsetCurves(d))
			using (var n_ = c_[0] as Teigha.DatabaseServices.Line) {
				StartPoint = n_.StartPoint;
				EndPoint = n_.EndPoint;
				Length = StartPoint.DistanceTo(EndPoint);
			}
        }
		/// <summary>
		/// ColorIndex is copied across, while Delta is recomputed by the two-point constructor
		/// rather than copied.
		/// </summary>
		public SPLine Clone() {
			var l_ = new SPLine(StartPoint, EndPoint);
			l_.ColorIndex = ColorIndex;
			return l_;
		}
		public Line toLine() {
			return new Line(StartPoint, EndPoint);
		}
		/// <summary>
		/// Computed from the current endpoints, unlike the stored Delta property.
		/// </summary>
		public Vector3d GetDelta() {
			var v_ = new Vector3d();
			using (var l_ = toLine()) {
				v_ = l_.Delta;
			}
			return v_;
		}
		public double GetAngle() {
			var angle_ = 0.0;
			using (var l_ = toLine()) {
				angle_ = l_.Angle;
			}
			return angle_;
		}
		/// <summary>
		/// Only the X and Y difference is applied; for example, source (0,0,5) and dest (3,4,9)
		/// move the segment by (3,4,0).
		/// </summary>
		public void Move(Point3d source, Point3d dest) {
			using (var l_ = toLine()) {
				l_.TransformBy(Matrix3d.Displacement(new Vector3d(dest.X - source.X, dest.Y - source.Y, 0.0)));
				StartPoint = l_.StartPoint;
				EndPoint = l_.EndPoint;
                Length = StartPoint.DistanceTo(EndPoint);
			}
		}
		public void swapNodesOfLine() {
			var tmp_ = StartPoint;
			StartPoint = EndPoint;
			EndPoint = tmp_;
		}
		/// <summary>
		/// Z is forced to 0; for example, (0,0,2) and (4,6,2) give (2,3,0).
		/// </summary>
		public Point3d getMidpointOfLine() {
			var m_ = new Point3d();
			m_.Set((StartPoint.X + EndPoint.X) / 2.0, (StartPoint.Y + EndPoint.Y) / 2.0, 0.0);
			return m_;
		}
		/// <summary>
		/// Returns a new segment and leaves this one unchanged; the new segment's ColorIndex is 0.
		/// </summary>
		public SPLine GetOffsetCurves(double offset) {
			var ret_ = new SPLine();
			using (var l_ = toLine()) {
				var o_ = l_.GetOffsetCurves(offset);
				using (var n_ = o_[0] as Teigha.DatabaseServices.Line) {
					ret_ = new SPLine(n_);
				}
			}
			return ret_;
		}
		/// <summary>
		/// The type argument decides whether extended lines also count as intersecting.
		/// </summary>
		public Point3dCollection IntersectWith(SPLine l, Teigha.DatabaseServices.Intersect type){
			var ret_ = new Point3dCollection();
			var l_ = toLine();
			var l__ = l.toLine();
			l_.IntersectWith(l__, type, ret_, System.IntPtr.Zero, System.IntPtr.Zero);
			return ret_;
		}
		public Point3dCollection IntersectWith(Cadaster.SP_Polyline l, Teigha.DatabaseServices.Intersect type){
			var ret_ = new Point3dCollection();
			var l_ = toLine();
			var l__ = l.getPolyline(l.IsClosed);
			l_.IntersectWith(l__, type, ret_, System.IntPtr.Zero, System.IntPtr.Zero);
			return ret_;
		}
		public Point3d GetClosestPointTo(Point3d point, bool Extend) {
			var ret_ = new Point3d();
			using (var l_ = toLine()) {
				ret_ = l_.GetClosestPointTo(point, Extend);
			}
			return ret_;
		}
		/// <summary>
		/// Projects the point onto the segment without extending it, then measures from StartPoint.
		/// </summary>
		public double GetDistAtPoint(Point3d point) {
			var dist_ = 0.0;
			using (var l_ = toLine()) {
				dist_ = l_.GetDistanceAtParameter(l_.GetParameterAtPoint(l_.GetClosestPointTo(point, false)));
			}
			return dist_;
		}
		public Point3d GetPointAtDist(double dist) {
			var ret_ = new Point3d();
			using (var l_ = toLine()) {
				ret_ = l_.GetPointAtDist(dist);
			}
			return ret_;
		}
		/// <summary>
		/// X and Y are kept, and Length is not recomputed.
		/// </summary>
		public void SetElevation(double elevation) {
			StartPoint = new Point3d(StartPoint.X, StartPoint.Y, elevation);
			EndPoint = new Point3d(EndPoint.X, EndPoint.Y, elevation);
		}
		public void TransformBy(Matrix3d matrix3D) {
			using (var l_ = toLine()) {
				l_.TransformBy(matrix3D);
				StartPoint = l_.StartPoint;
				EndPoint = l_.EndPoint;
			}
		}//End TransformBy-method
    }//End SPLine-class
}//End Namespace
