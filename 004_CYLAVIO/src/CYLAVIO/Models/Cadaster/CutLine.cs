/*
 * Keeps a straight segment as two points with a cached length, and a distance value that notifies
 * listeners when it changes. For each geometric operation, CutLine builds a temporary Line entity,
 * offsets or moves it, copies the new endpoints back and recomputes Length. Only the constructors
 * and the two Move methods refresh Length.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Models.Cadaster
{
    public class DistanceUnit : INotifyPropertyChanged
    {
        double _au;
        public DistanceUnit(double d) { Distance = d; }
        public DistanceUnit() { }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public double Distance
        {
            get { return _au; }
            // Raises the notification on every assignment, even when the value is unchanged.
            set { _au = value; OnPropertyChanged("Distance"); }
        }
    }

    public class CutLine
    {
        Point3d _p1;
        Point3d _p2;
        double _length;

        /// <summary>
        /// Leaves both points at the origin and Length at zero.
        /// </summary>
        public CutLine() {}

        public CutLine(Point3d p1, Point3d p2)
        {
            this.StartPoint = p1;
            this.EndPoint = p2;
            this.Length = p1.DistanceTo(p2);
        }
        public CutLine(Line l)
        {
            this.StartPoint = l.StartPoint;
            this.EndPoint = l.EndPoint;
            this.Length = StartPoint.DistanceTo(EndPoint);
        }
        /// <summary>
        /// Setting either endpoint directly does not update Length.
        /// </summary>
        public Point3d StartPoint
        {
            get => _p1;
            set => _p1 = value;
        }
        public Point3d EndPoint
        {
            get => _p2;
            set => _p2 = value;
        }
        public double Length
        {
            get => _length;
            private set => _length = value;
        }

        /// <summary>
        /// Moves the segment sideways by d, using the first curve that the offset returns. The sign
        /// of d picks the side. The temporary line and the collection are disposed once the
        /// endpoints are copied.
        /// </summary>
        public void Move(double d)
        {
            using (Line l = new Line(StartPoint, EndPoint))
            {
                using(DBObjectCollection col = l.GetOffsetCurves(d))
                    using (Line l2 = col[0] as Line)
                {
                    StartPoint = l2.StartPoint;
                    EndPoint = l2.EndPoint;
                    this.Length = StartPoint.DistanceTo(EndPoint);
                }
            }
        }

        public Line toLine()
        {
            return new Line(StartPoint, EndPoint);
        }
        public void Move(Point3d source, Point3d dest)
        {
            using (Line l = new Line(StartPoint, EndPoint))
            {
                // Only the X and Y differences are applied, so source (1,1,5) and dest (4,5,0)
                // shift the segment by (3,4,0) and keep its Z.
                l.TransformBy(Matrix3d.Displacement(new Vector3d(dest.X - source.X, dest.Y - source.Y, 0)));
                this.StartPoint = l.StartPoint;
                this.EndPoint = l.EndPoint;
                this.Length = StartPoint.DistanceTo(EndPoint);
            }
        }

        public void swapNodesOfLine()
        {
            // Length stays valid because the distance is the same in both directions.
            Point3d swapHelper = StartPoint;
            StartPoint = EndPoint;
            EndPoint = swapHelper;
        }

        public Point3d getMidpointOfLine()
        {
            Point3d _pm = new Point3d();
            // Z is forced to 0, so (0,0) to (4,2) gives (2,1,0).
            _pm = new Point3d((StartPoint.X+EndPoint.X)/2, (StartPoint.Y+EndPoint.Y)/2, 0);
            return _pm;
        }
    }

}
