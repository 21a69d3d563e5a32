/*
 * Extension methods on the Teigha Polyline that build a polyline lengthened along its end
 * tangents, copy vertex positions into 2D or 3D point collections, and sample points at a fixed
 * spacing along the curve. Each method reads the polyline without changing it and returns a new
 * object, so the methods do not depend on each other or on any call order.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Models.Geodetic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// Adds a straight segment of length dist before the start and after the end, each along
        /// the tangent there. For example, a start at (0,0) heading along +X with dist 5 gives a
        /// new first vertex at (-5,0). The result is a new, open polyline with all widths set to
        /// zero.
        /// </summary>
        public static Polyline extendPolyline(this Polyline pl, double dist)
        {
            Polyline result = new Polyline();
            double extDist = dist;
            // Because pX is the full length, pt1 is the end point and pt2 is the start point.
            double pX = 1 * (pl.Length);
            Point3d pt2 = pl.GetPointAtDist(0);
            Point3d pt1 = pl.GetPointAtDist(pX);
            // The angle is the tangent direction of the first segment at the start point.
            Vector3d dirStart = pl.GetFirstDerivative(pl.StartParam);
            double angle = Math.Atan2(dirStart.Y, dirStart.X);

            double newPtX1 = pt2.X - extDist * Math.Cos(angle);
            double newPtY1 = pt2.Y - extDist * Math.Sin(angle);

            result.AddVertexAt(0, new Point2d(newPtX1, newPtY1), 0, 0, 0);
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                // Copying each vertex's bulge keeps the original arcs in the same shape.
                result.AddVertexAt(result.NumberOfVertices, pl.GetPoint2dAt(i), pl.GetBulgeAt(i), 0, 0);
            }

            // Length - pX is 0, so this samples the start and end points again; the angle is the
            // tangent direction of the last segment at the end point.
            pt2 = pl.GetPointAtDist(pl.Length - pX);
            pt1 = pl.GetPointAtDist(pl.Length);
            Vector3d dirEnd = pl.GetFirstDerivative(pl.EndParam);
            angle = Math.Atan2(dirEnd.Y, dirEnd.X);

            double newPtX = pt1.X + extDist * Math.Cos(angle);
            double newPtY = pt1.Y + extDist * Math.Sin(angle);

            result.AddVertexAt(result.NumberOfVertices, new Point2d(newPtX, newPtY), 0, 0, 0);
            return result;
        }
        public static Point3dCollection get3DPointCollection(this Polyline pl)
        {
            Point3dCollection pC = new Point3dCollection();
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                pC.Add(pl.GetPoint3dAt(i));
            }
            return pC;
        }
        public static Point3dCollection get3DPointCollection(this Polyline pl, Matrix3d mat)
        {
            Point3dCollection pC = new Point3dCollection();
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                // Each vertex is mapped through mat before it is stored.
                pC.Add(pl.GetPoint3dAt(i).TransformBy(mat));
            }
            return pC;
        }
        public static Point3dCollection get3DPointCollection(this Polyline pl, bool close)
        {
            Point3dCollection pC = new Point3dCollection();
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                pC.Add(pl.GetPoint3dAt(i));
            }
            // The first vertex is added again whenever close is set, whether or not the polyline
            // is closed.
            if (close) pC.Add(pl.GetPoint3dAt(0));
            return pC;
        }
        public static Point2dCollection get2DPointCollection(this Polyline pl)
        {
            Point2dCollection pC = new Point2dCollection();
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                pC.Add(pl.GetPoint2dAt(i));
            }
            // Repeating the first point makes the closing segment show in the collection.
            if(pl.Closed)
            {
                pC.Add(pl.GetPoint2dAt(0));
            }
            return pC;
        }
        public static List<projXY> getProjXYAtInterval(this Polyline pl, double intv)
        {
            double count = 0;
            List<projXY> pts = new List<projXY>();
            // Samples at 0, intv, 2·intv and so on, while the distance is below Length. A length
            // of 10 with intv 3 gives 0, 3, 6 and 9, so the end point is left out. The loop ends
            // only if intv is positive.
            while (count < pl.Length)
            {
                Point3d pt = pl.GetPointAtDist(count);
                pts.Add(new projXY(pt.X, pt.Y));
                count += intv;
            }
            return pts;
        }
    }
}
