/*
 * Builds Triangle.NET meshes from vertices, break-line segments and optional boundaries. Each
 * overload fills a fresh Polygon, sets ConstraintOptions and QualityOptions, and calls
 * Triangulate. Any exception during triangulation is swallowed and null is returned, so callers
 * must check for null. The Polyline overload first calls itself with a null boundary to get an
 * unbounded mesh, then lifts each boundary corner onto that mesh so the boundary can be added as a
 * contour with heights. The overloads differ in their inputs and in the angle, area and
 * Steiner-point limits they set.
 */
using System.Collections.Generic;
using System;
using TriangleNet.Meshing;
using TriangleNet.Geometry;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public partial class Tin_Helper
    {
        /// <summary>
        /// Meshes points plus break lines over their convex hull with the strictest limits in this
        /// file: a 20 degree minimum angle, triangle area at most 1 square drawing unit, and at
        /// most 1000 added Steiner points. vertices and segs must be non-null because Count is read
        /// outside the try.
        /// </summary>
        public static IMesh GenerateMesh(List<Vertex> vertices, List<Segment> segs)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions
            {
                Convex = true,
                ConformingDelaunay = true,
                SegmentSplitting = 0
            };
            //create poly
            var poly = new Polygon();
            Vertex vertex2; 
            if (vertices.Count > 0)
                foreach (var item00 in vertices)
                {
                   vertex2 = item00;
                   poly.Add(vertex2);
                }
            //add segments
            if(segs.Count > 0)
            {
                foreach (var seg in segs)
                {
                    // The true argument makes the polygon also take the segment's end points, so
                    // break-line ends need not appear in vertices.
                    poly.Add(seg, true);
                }
            }

            //create mesh
            QualityOptions qualityOptions = new QualityOptions();
            qualityOptions.MinimumAngle = 20;
            qualityOptions.MaximumArea = 1;
            qualityOptions.SteinerPoints = 1000;
            qualityOptions.ConformingDelaunay = true;
            QualityOptions qualityOptions1 = qualityOptions;
            try
            {
                // The exception is discarded, so a null result gives no reason for the failure.
                return poly.Triangulate(constraintOptions, qualityOptions1);
            }
            catch (Exception ex) { return (TriangleNet.Meshing.IMesh)null; }
        }

        /// <summary>
        /// Same inputs as the first overload plus an optional closed boundary, but with no angle or
        /// area limit. A null boundary, or one with fewer than three vertices, gives a plain hull
        /// mesh.
        /// </summary>
        public static IMesh GenerateMesh(List<Vertex> vertices, List<Segment> segs, Polyline boundary)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions
            {
                Convex = true,
                ConformingDelaunay = true,
                SegmentSplitting = 0
            };
            //create poly
            var poly = new Polygon();
            Vertex vertex2;
            if (vertices.Count > 0)
                foreach (var item00 in vertices)
                {
                    vertex2 = item00;
                    poly.Add(vertex2);
                }
            //add segments
            if (segs.Count > 0)
            {
                foreach (var seg in segs)
                {
                    poly.Add(seg, true);
                }
            }
            //add boundary: each corner takes its height from the unbounded mesh's triangle it lies on;
            //corners off the surface are left out
            IMesh hull = boundary != null && boundary.NumberOfVertices > 2 ? GenerateMesh(vertices, segs, (Polyline)null) : null;
            // hull exists only for a boundary with at least three vertices. The (Polyline)null
            // cast selects this same overload, and its null boundary skips this block, so the
            // recursion stops after one level.
            if (hull != null)
            {
                var faces = new List<CYLAVIO.Models.Topography.TriFace>();
                foreach (var t in hull.Triangles)
                {
                    Vertex a = t.GetVertex(0), b = t.GetVertex(1), c = t.GetVertex(2);
                    // Each triangle of the unbounded mesh becomes a TriFace so that a boundary
                    // corner can be tested for 2D containment and given an interpolated Z.
                    faces.Add(new CYLAVIO.Models.Topography.TriFace(new Point3d(a.X, a.Y, a.Z), new Point3d(b.X, b.Y, b.Z), new Point3d(c.X, c.Y, c.Z)));
                }
                var bPts = new List<Vertex>();
                for (int i = 0; i < boundary.NumberOfVertices; i++)
                {
                    Point2d bp = boundary.GetPoint2dAt(i);
                    // Find returns the first matching face, so a corner lying on a shared edge or
                    // vertex takes its Z from whichever face is listed first.
                    var face = faces.Find(f => f.Contains2D(bp));
                    if (face != null) bPts.Add(new Vertex(bp.X, bp.Y) { Z = face.InterpolateZ(bp.X, bp.Y) });
                }
                // With four corners and one outside the surface, three remain and still form a
                // boundary. With two outside, only two remain, no contour is added and Convex
                // stays true.
                if (bPts.Count > 2)
                {
                    // Marker 1 tags the boundary edges, and false adds the contour as an outer
                    // boundary rather than a hole.
                    poly.Add(new Contour(bPts, 1, false), false);
                    // Turning Convex off lets triangles outside the boundary be removed instead of
                    // the hull being kept.
                    constraintOptions.Convex = false;
                }
            }
            //create mesh
            QualityOptions qualityOptions = new QualityOptions();
            // Only the Steiner-point cap is set here, so triangles meet no angle or area limit.
            qualityOptions.SteinerPoints = 1000;
            QualityOptions qualityOptions1 = qualityOptions;
            try
            {
                return poly.Triangulate(constraintOptions, qualityOptions1);
            }
            catch (Exception ex) { return (TriangleNet.Meshing.IMesh)null; }
        }

        /// <summary>
        /// Plain triangulation of a point set with default quality options and no Steiner cap.
        /// vertices must be non-null.
        /// </summary>
        public static IMesh GenerateMesh(List<Vertex> vertices)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions
            {
                Convex = true,
                ConformingDelaunay = true
            };
            //create poly
            var poly = new Polygon();
            Vertex vertex2;
            if (vertices.Count > 0)
                foreach (var item00 in vertices)
                {
                    vertex2 = item00;
                    poly.Add(vertex2);
                }
            //generate mesh
            QualityOptions qualityOptions = new QualityOptions();
            try
            {
                return poly.Triangulate(constraintOptions, qualityOptions);
            }
            catch (Exception ex) { return (TriangleNet.Meshing.IMesh)null; }
        }

        /// <summary>
        /// ctr must be non-null because its Points is read before the try. A contour of fewer than
        /// two points is ignored, leaving a hull mesh of the vertices only.
        /// </summary>
        public static IMesh GenerateMesh(List<Vertex> vertices, Contour ctr)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions
            {
                Convex = true,
                ConformingDelaunay = true
            };
            //create poly
            var poly = new Polygon();
            //add contour if exists
            if(ctr.Points.Count>1)poly.Add(ctr);
            Vertex vertex2;
            if (vertices.Count > 0)
                foreach (var item00 in vertices)
                {
                    vertex2 = item00;
                    poly.Add(vertex2);
                }
            //create mesh
            QualityOptions qualityOptions = new QualityOptions();
            qualityOptions.SteinerPoints = 1000;
            QualityOptions qualityOptions1 = qualityOptions;
            try
            {
                return poly.Triangulate(constraintOptions, qualityOptions1);
            }
            catch (Exception ex) { return (TriangleNet.Meshing.IMesh)null; }
        }

        /// <summary>
        /// Break lines plus an optional contour. Both segs and ctr must be non-null, since their
        /// counts are read outside the try.
        /// </summary>
        public static IMesh GenerateMesh(List<Segment> segs , Contour ctr)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions
            {
                Convex = true,
                ConformingDelaunay = true
            };
            //create poly
            var poly = new Polygon();
            //add segments
            if (segs.Count > 0)
            {
                foreach (var seg in segs)
                {
                    poly.Add(seg, true);
                }
            }
            //add contour if exists
            if (ctr.Points.Count > 1) poly.Add(ctr);
            //create mesh
            QualityOptions qualityOptions = new QualityOptions();
            qualityOptions.SteinerPoints = 1000;
            QualityOptions qualityOptions1 = qualityOptions;
            try
            {
                return poly.Triangulate(constraintOptions, qualityOptions1);
            }
            catch (Exception ex) { return (TriangleNet.Meshing.IMesh)null; }
        }

        /// <summary>
        /// Break lines only; the mesh points come from the segment end points that the insert flag
        /// adds.
        /// </summary>
        public static IMesh GenerateMesh(List<Segment> segs)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions
            {
                Convex = true,
                ConformingDelaunay = true
            };
            //create poly
            var poly = new Polygon();
            //add segments
            if (segs.Count > 0)
            {
                foreach (var seg in segs)
                {
                    poly.Add(seg, true);
                }
            }
            //create mesh
            QualityOptions qualityOptions = new QualityOptions();
            qualityOptions.SteinerPoints = 1000;
            QualityOptions qualityOptions1 = qualityOptions;
            try
            {
                return poly.Triangulate(constraintOptions, qualityOptions1);
            }
            catch (Exception ex) { return (TriangleNet.Meshing.IMesh)null; }
        }

        /// <summary>
        /// The contour is built only when bCtr has points, and it gets marker 1. An empty bCtr
        /// gives a hull mesh of the points and break lines.
        /// </summary>
        public static IMesh GenerateMesh(List<Vertex> vertices, List<Segment> segs, List<Vertex> bCtr)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions
            {
                Convex = true,
                ConformingDelaunay = true
            };
            //create poly
            var poly = new Polygon();
            //add boundary
            if (bCtr.Count > 0)
            { 
                // Marker 1 matches the boundary marker used by the Polyline overload, and the
                // third argument passes true for the contour's convex flag.
                Contour ctr = new Contour(bCtr, 1, true);
                poly.Add(ctr,  false);
                // Without this the convex hull of all input would be meshed and the boundary would
                // act only as a constraint inside it.
                constraintOptions.Convex = false;
            }
            //add points
            if (vertices.Count > 0)
                foreach (var item00 in vertices)
                {
                    Vertex vertex2 = item00;
                    poly.Add(vertex2);
                }
            //add segments
            foreach (var seg in segs) poly.Add(seg, true);
            //create mesh
            QualityOptions qualityOptions = new QualityOptions();
            // Uses the same strict limits as the first overload, so a large boundary area can need
            // many triangles. Refinement stops adding points after 1000 Steiner points.
            qualityOptions.MinimumAngle = 20;
            qualityOptions.MaximumArea = 1;
            qualityOptions.SteinerPoints = 1000;
            QualityOptions qualityOptions1 = qualityOptions;
            try
            {
                return poly.Triangulate(constraintOptions, qualityOptions1);
            }
            catch (Exception ex) { return (TriangleNet.Meshing.IMesh)null; }
        }

        /// <summary>
        /// Like the vertices-only overload, but it also sets SegmentSplitting to 0 and caps
        /// refinement at 1000 Steiner points. It sets no angle or area limit.
        /// </summary>
        public static IMesh GenerateMeshLevel0(List<Vertex> vertices)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions
            {
                Convex = true,
                ConformingDelaunay = true,
                SegmentSplitting = 0
            };
            //create poly
            var poly = new Polygon();
            Vertex vertex2;
            if (vertices.Count > 0)
                foreach (var item00 in vertices)
                {
                    vertex2 = item00;
                    poly.Add(vertex2);
                }
            QualityOptions qualityOptions = new QualityOptions();
            qualityOptions.SteinerPoints = 1000;
            QualityOptions qualityOptions1 = qualityOptions;
            try
            {
                return poly.Triangulate(constraintOptions, qualityOptions1);
            }
            catch (Exception ex) { return (TriangleNet.Meshing.IMesh)null; }
        }
    }
}
