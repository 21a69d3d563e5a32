/*
 * Extension methods on Teigha Face entities that locate a 2D point among faces and find where
 * faces meet a polyline boundary. isPointInsideTriangle turns a face into an ElementTriangle and
 * tests the point with the sign-based helpers CrossProduct2D and IsPointInTriangle; getPointFace
 * runs that test over a list. getIntersections and doesIntersect both rely on the drawing
 * library's IntersectWith, the first lifting each hit to a height taken from the original face
 * through getZ.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Collections.Generic;

namespace CYLAVIO.Extensions
{
    public static partial class Face3DExtenstions
    {
        /// <summary>
        /// Reads vertices 0 to 3 in order, so the list always holds four points.
        /// </summary>
        public static List<Point3d> get3DPoints(this Face fc)
        {
            List<Point3d> Pts = new List<Point3d>();
            Pts.Add(fc.GetVertexAt(Convert.ToInt16(0)));
            Pts.Add(fc.GetVertexAt(Convert.ToInt16(1)));
            Pts.Add(fc.GetVertexAt(Convert.ToInt16(2)));
            Pts.Add(fc.GetVertexAt(Convert.ToInt16(3)));

            return Pts;
        }

        /// <summary>
        /// Signed 2D cross product of (a - c) and (b - c); Z is ignored. The sign tells which side
        /// of the line through b and c point a lies on.
        /// </summary>
        private static double CrossProduct2D(Point3d a, Point3d b, Point3d c)
        {
            return (a.X - c.X) * (b.Y - c.Y) - (b.X - c.X) * (a.Y - c.Y);
        }
        /// <summary>
        /// The point counts as inside when no two cross products have opposite signs, so a zero
        /// (the point lies on an edge or its line) does not exclude it. Example: triangle
        /// (0,0),(1,0),(0,1) and p (0.2,0.2) give 0.2, 0.6 and 0.2, which are all positive, so the
        /// result is true.
        /// </summary>
        private static bool IsPointInTriangle(Point3d p, Point3d a, Point3d b, Point3d c)
        {
            var cross1 = CrossProduct2D(p, a, b);
            var cross2 = CrossProduct2D(p, b, c);
            var cross3 = CrossProduct2D(p, c, a);

            var hasNeg = (cross1 < 0) || (cross2 < 0) || (cross3 < 0);
            var hasPos = (cross1 > 0) || (cross2 > 0) || (cross3 > 0);

            return (hasNeg && hasPos) == false;
        }

        public static bool isPointInsideTriangle(this Face face, Point2d p)
        {
            var vertex = new CYLAVIO.Models.ElementTriangle(face, 1.0);

            var p1 = new Point3d(vertex.FirstNode.X, vertex.FirstNode.Y, vertex.FirstNode.Z);
            var p2 = new Point3d(vertex.SecondNode.X, vertex.SecondNode.Y, vertex.SecondNode.Z);
            var p3 = new Point3d(vertex.ThirdNode.X, vertex.ThirdNode.Y, vertex.ThirdNode.Z);

            bool containsPoint = false;
            containsPoint = IsPointInTriangle(new Point3d(p.X, p.Y, 1), p1, p2, p3);
            return containsPoint;
        }
        /// <summary>
        /// Returns the original face of the first clone that contains the point, not the clone.
        /// Returns null for an empty list or when no face matches. Each clone is disposed after it
        /// is tested.
        /// </summary>
        public static Face getPointFace(this List<Face> faces, Point2d pt)
        {
            Face face = null;
            foreach (Face fc in faces)
            {
                using (var cFC = fc.Clone() as Face)
                {
                    if (cFC.isPointInsideTriangle(pt))
                    {
                        face = fc;
                        break;
                    }
                }
            }
            return face;
        }
        public static List<Point3d> getIntersections(this List<Face> faces, Polyline boundary)
        {
            List<Point3d> pts = new List<Point3d>();
            foreach (Face fc in faces)
            {
                using (var cFC = fc.Clone() as Face)
                {
                    // FC is the same object as cFC, so the intersection below uses the clone with
                    // every vertex Z set to 1.
                    Face FC = cFC;
                    cFC.SetVertexAt(Convert.ToInt16(0), new Point3d(FC.GetVertexAt(Convert.ToInt16(0)).X, FC.GetVertexAt(Convert.ToInt16(0)).Y, 1));
                    cFC.SetVertexAt(Convert.ToInt16(1), new Point3d(FC.GetVertexAt(Convert.ToInt16(1)).X, FC.GetVertexAt(Convert.ToInt16(1)).Y, 1));
                    cFC.SetVertexAt(Convert.ToInt16(2), new Point3d(FC.GetVertexAt(Convert.ToInt16(2)).X, FC.GetVertexAt(Convert.ToInt16(2)).Y, 1));
                    cFC.SetVertexAt(Convert.ToInt16(3), new Point3d(FC.GetVertexAt(Convert.ToInt16(3)).X, FC.GetVertexAt(Convert.ToInt16(3)).Y, 1));
                    Point3dCollection collection = new Point3dCollection();
                    FC.IntersectWith(boundary, Intersect.OnBothOperands, collection, IntPtr.Zero, IntPtr.Zero);
                    foreach (Point3d pt in collection)
                    {
                        var z = fc.getZ(new Point2d(pt.X, pt.Y));
                        pts.Add(new Point3d(pt.X, pt.Y, z));
                    }
                }
            }
            return pts;
        }

        /// <summary>
        /// AddVertexAt(0, ...) inserts at the front, so the closed polyline holds the face vertices
        /// in reverse order.
        /// </summary>
        public static bool doesIntersect(this Face cFC, Polyline boundary)
        {
            bool doesIntersect = false;
            Polyline face = new Polyline();
            face.AddVertexAt(0, new Point2d(cFC.GetVertexAt(Convert.ToInt16(0)).X, cFC.GetVertexAt(Convert.ToInt16(0)).Y), 0, 0, 0);
            face.AddVertexAt(0, new Point2d(cFC.GetVertexAt(Convert.ToInt16(1)).X, cFC.GetVertexAt(Convert.ToInt16(1)).Y), 0, 0, 0);
            face.AddVertexAt(0, new Point2d(cFC.GetVertexAt(Convert.ToInt16(2)).X, cFC.GetVertexAt(Convert.ToInt16(2)).Y), 0, 0, 0);
            face.AddVertexAt(0, new Point2d(cFC.GetVertexAt(Convert.ToInt16(3)).X, cFC.GetVertexAt(Convert.ToInt16(3)).Y), 0, 0, 0);
            face.Closed = true;
            using (face)
            {
                Point3dCollection collection = new Point3dCollection();
                face.IntersectWith(boundary, Intersect.OnBothOperands, collection, IntPtr.Zero, IntPtr.Zero);
                // A single contact point, such as a touch at one corner, leaves the result false.
                if (collection.Count > 1)
                {
                    doesIntersect = true;
                }
            }

            return doesIntersect;
        }
    }
}
