/*
 * Holds the geometry types used for topographic contour and cut/fill work. These are
 * tolerance-based equality for points, edges that carry indices into a point list plus their end
 * points and elevation range, contour polylines, segments, and plain records for cut and fill
 * areas and volumes. An edge built from indices gets its coordinates only when setGeometry or
 * UpdatePoints is called with the shared point list. An edge built from two nodes is complete at
 * once. Both comparers return a constant hash, so hashed collections rely entirely on their Equals
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Singletons;

namespace CYLAVIO.Models.Topography
{
    public class Point3dComparer : IEqualityComparer<Point3d>
    {
        Tolerance _tolerance;

        public Point3dComparer()
        {
            // Reads the global tolerance when the comparer is built, so two points count as equal
            // when IsEqualTo judges them within that tolerance.
            _tolerance = Tolerance.Global;
        }

        public Point3dComparer(Tolerance tol)
        {
            _tolerance = tol;
        }

        public bool Equals(Point3d a, Point3d b)
        {
            return a.IsEqualTo(b, _tolerance);
        }

        public int GetHashCode(Point3d pnt)
        {
            double d = pnt.X;
            int xHash = d.GetHashCode();

            d = pnt.Y;
            int yHash = d.GetHashCode();

            d = pnt.Z;
            int zHash = d.GetHashCode();

            // Points equal within tolerance may differ in each exact coordinate hash, so a
            // constant is returned; lookups stay correct but grow linear with the count of points.
            return 0;
        }
    }

    public static class ContourSettings
    {
        /// <summary>
        /// Colours, layer names and the interval are mutable statics shared by every user of these
        /// settings; the numbers come from ResourceConstants when the type is initialized.
        /// </summary>
        public static int IndexColor = ResourceConstants.GetConstant(155380);
        public static int InterColor = ResourceConstants.GetConstant(155384);

        public static string intLayer = "Cont_Inter";
        public static string indexLayer = "Cont_Index";

        public static double contourInterval = ResourceConstants.DoubleLiteral(155388);
    }

    public class ContourPolyline
    {

        /// <summary>
        /// The default constructor leaves Points null, and neither constructor sets elevation, so
        /// callers must assign it themselves.
        /// </summary>
        public Teigha.Geometry.Point3dCollection Points { get; set; }
        public bool isClosed { get; set; }
        public double elevation { get; set; }

        public ContourPolyline()
        {
        }

        public ContourPolyline(Teigha.Geometry.Point3dCollection points, bool isclosed = false)
        {
            this.Points = points;
            this.isClosed = isclosed;
        }
    }

    public class CutFillRecord
    {
        /// <summary>
        /// The argument order is cut area, cut volume, fill area, fill volume; CutFillVolumeRecord
        /// below takes both volumes first, so mixing up the two constructors silently swaps areas
        /// and volumes.
        /// </summary>
        public CutFillRecord(double z, double cutarea, double cutvol, double fillarea, double fillvol)
        {
            this.elevation = z;
            this.cutArea = cutarea;
            this.fillArea = fillarea;
            this.cutVolume = cutvol;
            this.fillVolume = fillvol;
        }
        public double elevation { get; set; }
        public double cutArea { get; set; }
        public double fillArea { get; set; }
        public double cutVolume { get; set; }
        public double fillVolume { get; set; }
    }

    public class CutFillVolumeRecord
    {
        /// <summary>
        /// Volumes come before areas here, unlike CutFillRecord.
        /// </summary>
        public CutFillVolumeRecord(double cutvol, double fillvol, double cutarea, double fillarea)
        {
            this.cutArea = cutarea;
            this.fillArea = fillarea;
            this.cutVolume = cutvol;
            this.fillVolume = fillvol;
        }
        public double cutArea { get; set; }
        public double fillArea { get; set; }
        public double cutVolume { get; set; }
        public double fillVolume { get; set; }
    }


    public class Edge2
    {
        /// <summary>
        /// Indices into the point list passed to setGeometry; StartPoint, EndPoint, minZ and maxZ
        /// keep their defaults until that call.
        /// </summary>
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }

        public Teigha.Geometry.Point3d StartPoint { get; set; }
        public Teigha.Geometry.Point3d EndPoint { get; set; }

        public double minZ { get; set; }
        public double maxZ { get; set; }

        public Edge2()
        { }
        public Edge2(int a, int b)
        {
            this.StartIndex = a;
            this.EndIndex = b;
        }

        public void setGeometry(List<Teigha.Geometry.Point3d> points)
        {
            try
            {
                // Geometry is read only when StartIndex differs from one ResourceConstants value
                // and EndIndex from another; otherwise the points and elevation range keep their
                // previous values.
                if (StartIndex != ResourceConstants.GetConstant(155396) && EndIndex != ResourceConstants.GetConstant(155400))
                {
                    // ElementAt throws for an index outside the list, and the catch below absorbs
                    // it; if only EndIndex is out of range, StartPoint has already been replaced.
                    StartPoint = points.ElementAt(this.StartIndex);
                    EndPoint = points.ElementAt(this.EndIndex);

                    List<double> zvals = new List<double>();
                    zvals.Add(StartPoint.Z);
                    zvals.Add(EndPoint.Z);

                    // For example, ends at Z 12.5 and 10 give minZ 10 and maxZ 12.5.
                    this.minZ = zvals.Min();
                    this.maxZ = zvals.Max();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>The edge between two nodes, their ids as its indices.</summary>
        public Edge2(Node2 a, Node2 b) : this(a.id, b.id)
        {
            StartPoint = new Teigha.Geometry.Point3d(a.x, a.y, a.z);
            EndPoint = new Teigha.Geometry.Point3d(b.x, b.y, b.z);
            minZ = Math.Min(a.z, b.z);
            maxZ = Math.Max(a.z, b.z);
        }

        // The end points under the short names the contour code uses.
        public Teigha.Geometry.Point3d s { get => StartPoint; set => StartPoint = value; }
        public Teigha.Geometry.Point3d e { get => EndPoint; set => EndPoint = value; }

        /// <summary>
        /// Ignores Z: from (0,0,5) to (3,4,9), length2D is 5, while length3D is the square root of
        /// 41, about 6.40.
        /// </summary>
        public double length2D => Math.Sqrt((EndPoint.X - StartPoint.X) * (EndPoint.X - StartPoint.X) + (EndPoint.Y - StartPoint.Y) * (EndPoint.Y - StartPoint.Y));
        public double length3D => StartPoint.DistanceTo(EndPoint);

        public void UpdatePoints(List<Teigha.Geometry.Point3d> points) => setGeometry(points);

        /// <summary>
        /// Copies every property: the indices, points and elevation bounds.
        /// </summary>
        public Edge2 Copy() => (Edge2)MemberwiseClone();

        public Edge2 reverse()
        {
            // Only the indices are swapped; the new edge's points and minZ/maxZ stay unset until
            // setGeometry is called on it.
            return new Edge2(this.EndIndex, this.StartIndex);
        }
    }
   public sealed class Segment3D
    {
        public Segment3D(Teigha.Geometry.Point3d a, Teigha.Geometry.Point3d b)
        {
            StartPoint = a;
            EndPoint = b;
        }

        public Teigha.Geometry.Point3d StartPoint { get; set; }
        public Teigha.Geometry.Point3d EndPoint { get; set; }

        public CYLAVIO.Models.Cadaster.SP_Line toSP_Line()
        {
            return new Cadaster.SP_Line(this.StartPoint, this.EndPoint);
        }
    }


public class EdgComparer : IEqualityComparer<Edge2>
    {
        public EdgComparer()
        { 
        }
        public bool Equals(Edge2 e1, Edge2 e2)
        {
            // Edges match only when they have the same start and end index in the same direction,
            // so (3,7) and (7,3) are different edges.
            return ((e1.StartIndex != e2.StartIndex) ? false : ((e1.EndIndex == e2.EndIndex) ? true : false));
        }
        public int GetHashCode(Edge2 e)
        {
            // A constant hash puts every edge in one bucket, which stays consistent with Equals
            // but makes each lookup a linear search.
            return 0;
        }
    }
  
    
}
