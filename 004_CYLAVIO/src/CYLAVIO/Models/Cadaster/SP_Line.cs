/*
 * Holds a segment between two Teigha points and measures it either flattened onto Z = 0 or in full
 * 3D. Each measurement builds a temporary Line entity through getLine2D or getLine3D and disposes
 * it once the value is read.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CYLAVIO.Models.Cadaster
{
    public class SP_Line
    {
        private Point3d m_StartPoint;

        private Point3d m_EndPoint;

        public SP_Line()
        {
        }

        public SP_Line(Point3d sp, Point3d ep)
        {
            StartPoint = sp;
            EndPoint = ep;
        }

        public Point3d StartPoint
        {
            get
            {
                return m_StartPoint;
            }
            set
            {
                m_StartPoint = value;
            }
        }

        public Point3d EndPoint
        {
            get
            {
                return m_EndPoint;
            }
            set
            {
                m_EndPoint = value;
            }
        }

        /// <summary>
        /// Includes the Z difference, unlike Length2D and GetPointAtDist.
        /// </summary>
        public Vector3d Delta
        {
            get { return EndPoint - StartPoint; }
        }

        /// <summary>
        /// Distance runs along the flattened segment from StartPoint, so the returned point has Z =
        /// 0.
        /// </summary>
        public Point3d GetPointAtDist(double d)
        {
            Point3d res = new Point3d();

            using (Line line = this.getLine2D())
            {
                res = line.GetPointAtDist(d);
            }

            return res;
        }

        public double Length2D()
        {
            double res = 0.0;

            using (Line line = this.getLine2D())
            {
                res = line.Length;
            }

            return res;
        }

        /// <summary>
        /// For start (0,0,0) and end (3,4,12), Length3D is 13 while Length2D is 5.
        /// </summary>
        public double Length3D()
        {
            double res = 0.0;

            using (Line line = this.getLine3D())
            {
                res = line.Length;
            }

            return res;
        }

        /// <summary>
        /// Returns a new Line that the caller owns and must dispose, as the methods above do.
        /// </summary>
        public Line getLine2D()
        {
            Point3d p1 = new Point3d(this.StartPoint.X, this.StartPoint.Y,0.0);
            Point3d p2 = new Point3d(this.EndPoint.X, this.EndPoint.Y, 0.0);

            return new Line(p1, p2);
        }

        public Line getLine3D()
        {
            Point3d p1 = new Point3d(this.StartPoint.X, this.StartPoint.Y, this.StartPoint.Z);
            Point3d p2 = new Point3d(this.EndPoint.X, this.EndPoint.Y, this.EndPoint.Z);

            return new Line(p1, p2);
        }
    }
}
