/*
 * Interpolates elevations for a cross-section. It fills the profile with evenly spaced samples
 * along rd, reads a value between two neighbouring profile points, tests whether a plan point lies
 * strictly inside a triangle, and reads a point's elevation off a triangular face. A face
 * elevation comes from two steps: a ray from the first vertex through the point meets the opposite
 * edge, the elevation there is taken from that edge's ends, then the point's elevation is taken
 * between the first vertex and that edge point. Both steps go through SPF and use X coordinates as
 * the parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using System.Windows.Documents;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using SPF = SharedProjectFuncs;

namespace CYLAVIO.Models.Topography
{
    public partial class XSection : IDisposable
    {
        #region Funcs
        /// <summary>
        /// Samples an elevation every intv along rd, from the smallest to the largest rd in
        /// allPts(). It appends the non-zero samples to allPts() and re-sorts prfPoints by rd. A
        /// zero from SPF.getElv is read as no elevation, so such positions are dropped.
        /// </summary>
        public void interpolatePoints(double intv)
        {
            XSection this_ = (XSection)this;
            #region interpolate
            List<offElv> Points = this.allPts();
            this.prfPoints = Points.OrderBy(p2 => p2.rd).ToList();

            List<offElv> interpPts = new List<offElv>();
            double mRd = this.allPts().Min(pp => pp.rd);
            double MRd = this.allPts().Max(pp => pp.rd);
            double nrd = mRd;
            // The step comes before the sample, so the first sample is at mRd + intv and the last
            // can pass MRd. With mRd 0, MRd 10 and intv 4, samples are taken at 4, 8 and 12.
            while (nrd <= MRd)
            {
                nrd = nrd + intv;
                double Z = SPF.getElv(this_, this.allPts(), nrd);
                if (Z != 0)
                {
                    interpPts.Add(new offElv(nrd, Z));
                }
            }

            this.allPts().AddRange(interpPts);
            this.prfPoints = this.allPts().OrderBy(p3 => p3.rd).ToList();
            #endregion
        }
        /// <summary>
        /// prfPoints must be sorted by rd, because LastOrDefault and FirstOrDefault pick the
        /// neighbours by list order. Only points strictly below and above rd count, so a point
        /// exactly at rd is skipped. An rd at or beyond either end returns 0: with points at 0 and
        /// 10, rd 10 gives 0.
        /// </summary>
        public double getInterpolatedValue(List<offElv> prfPoints, double rd)
        {

            double Z = 0;
            offElv Min = prfPoints.Where(pp => pp.rd < rd).LastOrDefault();
            offElv Max = prfPoints.Where(pp => pp.rd > rd).FirstOrDefault();
            if (Min == null || Max == null)
            {
                Z = 0;
            }
            else
            {
                Z = SPF.interpolateTwoPoints(rd, Min.rd, Max.rd, Min.elv, Max.elv);
            }



            return Z;
        }

        /// <summary>
        /// Tests with barycentric weights. Area is signed, so dividing by it gives the same weights
        /// for either vertex order. The strict &gt; 0 puts points on an edge or a vertex outside.
        /// For triangle (0,0),(1,0),(0,1) and point (0.25,0.25): Area 0.5, alpha 0.25, beta 0.25,
        /// gamma 0.5, so the result is true.
        /// </summary>
        public bool isPointInsideTriangle(ElementTriangle tri, Point2d p)
        {
            bool useless = false;


            double Area = 0;
            double alpha = 0;
            double beta = 0;
            double gamma = 0;
            double x1 = tri.Vertices[0].X;
            double y1 = tri.Vertices[0].Y;
            double x2 = tri.Vertices[1].X;
            double y2 = tri.Vertices[1].Y;
            double x3 = tri.Vertices[2].X;
            double y3 = tri.Vertices[2].Y;
            double x = p.X;
            double y = p.Y;

            // For a zero-area triangle the 1/(2*Area) factor is infinite, so the weights become
            // infinite or NaN and the test fails.
            Area = 0.5d * ((-y2 * x3) + (y1 * (-x2 + x3)) + (x1 * (y2 - y3)) + (x2 * y3));
            alpha = 1 / (2 * Area) * ((y1 * x3) - (x1 * y3) + ((y3 - y1) * x) + ((x1 - x3) * y));
            beta = 1 / (2 * Area) * ((x1 * y2) - (y1 * x2) + ((y1 - y2) * x) + ((x2 - x1) * y));
            gamma = 1 - alpha - beta;

            if (alpha > 0 && beta > 0 && gamma > 0)
            {
                useless = true;
            }


            return useless;
        }


        /// <summary>
        /// Runs the same test as the ElementTriangle overload, reading the vertices from Vertex1 to
        /// Vertex3.
        /// </summary>
        public bool isPointInsideTriangle(TriFace tri, Point2d p)
        {
            bool useless = false;


            double Area = 0;
            double alpha = 0;
            double beta = 0;
            double gamma = 0;
            double x1,  y1,  x2,  y2,   x3,   y3;

            x1 = tri.Vertex1.X;
            y1 = tri.Vertex1.Y;
            x2 = tri.Vertex2.X;
            y2 = tri.Vertex2.Y;
            x3 = tri.Vertex3.X;
            y3 = tri.Vertex3.Y;
            double x = p.X;
            double y = p.Y;

            Area = 0.5d * ((-y2 * x3) + (y1 * (-x2 + x3)) + (x1 * (y2 - y3)) + (x2 * y3));
            alpha = 1 / (2 * Area) * ((y1 * x3) - (x1 * y3) + ((y3 - y1) * x) + ((x1 - x3) * y));
            beta = 1 / (2 * Area) * ((x1 * y2) - (y1 * x2) + ((y1 - y2) * x) + ((x2 - x1) * y));
            gamma = 1 - alpha - beta;

            if (alpha > 0 && beta > 0 && gamma > 0)
            {
                useless = true;
            }


            return useless;
        }


        public double getZ(TriFace face, Point3d p)
        {

            Point3d P1 = face.Vertex1;
            Point3d P2 = face.Vertex2;
            Point3d P3 = face.Vertex3;

            // The first vertex is flattened to z=0, and so is the opposite edge, so the
            // intersection is found in plan.
            Teigha.DatabaseServices.Line line = new Teigha.DatabaseServices.Line(new Point3d(P1.X, P1.Y, 0), p);

            Line line2 = new Line(new Point3d(P2.X, P2.Y, 0), new Point3d(P3.X, P3.Y, 0));


            Point3dCollection point3DCollection = new Point3dCollection();
            // ExtendThis extends the ray from vertex 1 past p but keeps the edge bounded. With no
            // hit, pk stays at the origin.
            line.IntersectWith(line2, Intersect.ExtendThis, point3DCollection, IntPtr.Zero, IntPtr.Zero);
            Point3d pk = new Point3d();
            if (point3DCollection.Count > 0)
            {
                pk = point3DCollection[0];
            }

            // Puts the edge's real 3D ends back so that getElv receives the vertex elevations.
            line2.StartPoint = P2;
            line2.EndPoint = P3;

            // Gets the elevation at pk along edge P2–P3, using X as the parameter.
            double Z = SPF.getElv(this, pk.X, line2.StartPoint.X, line2.EndPoint.X, line2.StartPoint.Z, line2.EndPoint.Z);

            Line line3 = new Line(P1, new Point3d(pk.X, pk.Y, Z));

            // Interpolates from P1 to the raised pk, again by X, to get the elevation at p.
            double pZ = SPF.getElv(this, p.X, line3.StartPoint.X, line3.EndPoint.X, line3.StartPoint.Z, line3.EndPoint.Z);

            return pZ;

        }

        /// <summary>
        /// Works like the TriFace overload. Only the Face's first three vertices are read, so a
        /// fourth vertex is ignored.
        /// </summary>
        public double getZ(Face face, Point3d p)
        {

            Point3d P1 = face.GetVertexAt(0);
            Point3d P2 = face.GetVertexAt(1);
            Point3d P3 = face.GetVertexAt(2);

            Teigha.DatabaseServices.Line line = new Teigha.DatabaseServices.Line(new Point3d(P1.X, P1.Y, 0), p);

            Line line2 = new Line(new Point3d(P2.X, P2.Y, 0), new Point3d(P3.X, P3.Y, 0));


            Point3dCollection point3DCollection = new Point3dCollection();
            line.IntersectWith(line2, Intersect.ExtendThis, point3DCollection, IntPtr.Zero, IntPtr.Zero);
            Point3d pk = new Point3d();
            if (point3DCollection.Count > 0)
            {
                pk = point3DCollection[0];
            }

            line2.StartPoint = P2;
            line2.EndPoint = P3;

            double Z = SPF.getElv(this, pk.X, line2.StartPoint.X, line2.EndPoint.X, line2.StartPoint.Z, line2.EndPoint.Z);

            Line line3 = new Line(P1, new Point3d(pk.X, pk.Y, Z));

            double pZ = SPF.getElv(this, p.X, line3.StartPoint.X, line3.EndPoint.X, line3.StartPoint.Z, line3.EndPoint.Z);

            return pZ;

        }
        #endregion
    }
}
