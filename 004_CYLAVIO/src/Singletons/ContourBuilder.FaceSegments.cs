/*
 * Cuts a triangular surface face at a given elevation to produce contour segments. Both methods
 * read the face's three vertices through the vertex readers, pair them into edges, find where each
 * edge meets the level by interpolating X and Y, and pass two of those points to
 * ContourSegmentFactory. BuildContourSegments first moves vertices lying near the level and
 * returns a list. BuildContourSegment keeps the vertices unchanged and returns one segment or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Forms;
using CYLAVIO.Models.Topography;
using CYLAVIO.Helpers;
using CYLAVIO.ViewModels;
using NetTopologySuite.Geometries;
using NetTopologySuite.Features;

namespace Singletons
{
    partial class ContourBuilder {
        /// <summary>
        /// The only Add call runs once, after the edge loop, so the list holds at most one segment;
        /// when no segment is built it comes back empty rather than null.
        /// </summary>
        public static System.Collections.Generic.List<CYLAVIO.Helpers.ContSegment> BuildContourSegments(CYLAVIO.Models.Topography.TriFace face, double level) {
            System.Collections.Generic.List<CYLAVIO.Helpers.ContSegment> segments = new System.Collections.Generic.List<CYLAVIO.Helpers.ContSegment>();
            
            Teigha.Geometry.Point3d p1, p2, p3;
            (Teigha.Geometry.Point3d, Teigha.Geometry.Point3d)[] edges;
            System.Collections.Generic.List<Teigha.Geometry.Point3d> crossings;

            // A vertex closer to the level than the threshold is replaced by a copy with the same
            // X and Y and Z moved by an offset from ResourceConstants, so the edge tests below see
            // it off the level.
            Teigha.Geometry.Point3d vertex = TriFaceFirstVertexReader.Invoke(face);
            if (!(System.Math.Abs(vertex.Z - level) < ResourceConstants.ReadDouble(82248))) { p1 = vertex; }
            else { p1 = new Teigha.Geometry.Point3d(vertex.X, vertex.Y, vertex.Z + ResourceConstants.ReadDouble(82256)); }
            
            vertex = TriFaceSecondVertexReader.Invoke(face);
            if (!(System.Math.Abs(vertex.Z - level) < ResourceConstants.ReadDouble(82264))) { p2 = vertex; }
            else { p2 = new Teigha.Geometry.Point3d(vertex.X, vertex.Y, vertex.Z + ResourceConstants.ReadDouble(82272)); }
            
            vertex = TriFaceThirdVertexReader.Invoke(face);
            if (!(System.Math.Abs(vertex.Z - level) < ResourceConstants.ReadDouble(82280))) { p3 = vertex; }
            else { p3 = new Teigha.Geometry.Point3d(vertex.X, vertex.Y, vertex.Z + ResourceConstants.ReadDouble(82288)); }
            
            // The edges run p1 to p2, p2 to p3 and p3 back to p1, closing the triangle.
            edges = new (Teigha.Geometry.Point3d, Teigha.Geometry.Point3d)[ResourceConstants.ReadInt32(82296)];
            edges[ResourceConstants.ReadInt32(82300)] = (p1, p2);
            edges[ResourceConstants.ReadInt32(82304)] = (p2, p3);
            edges[ResourceConstants.ReadInt32(82308)] = (p3, p1);
            
            crossings = new System.Collections.Generic.List<Teigha.Geometry.Point3d>();
            for (int i = ResourceConstants.ReadInt32(82312); i < edges.Length; i += ResourceConstants.ReadInt32(82348)) {
                (Teigha.Geometry.Point3d, Teigha.Geometry.Point3d) edge = edges[i];
                Teigha.Geometry.Point3d start = edge.Item1, end = edge.Item2;
                double startZ = start.Z, endZ = end.Z;
                // Edges with almost no Z change are skipped, which keeps the ratio's denominator
                // away from zero when this threshold is positive.
                if (System.Math.Abs(startZ - endZ) < ResourceConstants.ReadDouble(82316)) continue;
                // Keeps the edge when the level lies within its Z range widened at both ends by
                // thresholds, with the comparison results combined through integer flags from
                // ResourceConstants.
                if ((level >= System.Math.Min(startZ, endZ) - ResourceConstants.ReadDouble(82324) ? ((level <= System.Math.Max(startZ, endZ) + ResourceConstants.ReadDouble(82332) ? 0 : 1) == ResourceConstants.ReadInt32(82340) ? 1 : 0) : ResourceConstants.ReadInt32(82344)) != 0)
                {
                    // With start Z 10, end Z 20 and level 12.5, ratio is 0.25, so the point lies a
                    // quarter of the way from start to end in X and Y, with Z set to the level.
                    double ratio = (level - startZ) / (endZ - startZ);
                    double x = start.X + ratio * (end.X - start.X), y = start.Y + ratio * (end.Y - start.Y);
                    crossings.Add(new Teigha.Geometry.Point3d(x, y, level));
                }
            }
            // A segment is built only when the crossing count equals a count from
            // ResourceConstants, using the crossings at the indices read next.
            if (crossings.Count == ResourceConstants.ReadInt32(82352))
                segments.Add(ContourSegmentFactory.Invoke(crossings[ResourceConstants.ReadInt32(82356)], crossings[ResourceConstants.ReadInt32(82360)]));
            return segments;
        }
        
        /// <summary>
        /// Unlike BuildContourSegments, vertices are not shifted, so a vertex lying on the level
        /// can itself become a segment end.
        /// </summary>
        public static CYLAVIO.Helpers.ContSegment BuildContourSegment(CYLAVIO.Models.Topography.TriFace face, double level) {
            System.Collections.Generic.List<Teigha.Geometry.Point3d> points = new System.Collections.Generic.List<Teigha.Geometry.Point3d>();
            (Teigha.Geometry.Point3d, Teigha.Geometry.Point3d)[] edges = new (Teigha.Geometry.Point3d, Teigha.Geometry.Point3d)[ResourceConstants.ReadInt32(82380)];
            edges[ResourceConstants.ReadInt32(82384)] = (TriFaceFirstVertexReader.Invoke(face), TriFaceSecondVertexReader.Invoke(face));
            edges[ResourceConstants.ReadInt32(82388)] = (TriFaceSecondVertexReader.Invoke(face), TriFaceThirdVertexReader.Invoke(face));
            edges[ResourceConstants.ReadInt32(82392)] = (TriFaceThirdVertexReader.Invoke(face), TriFaceFirstVertexReader.Invoke(face));
            for (int index = ResourceConstants.ReadInt32(82396); index < edges.Length; index += ResourceConstants.ReadInt32(82488))
            {
                (Teigha.Geometry.Point3d, Teigha.Geometry.Point3d) edge = edges[index];
                Teigha.Geometry.Point3d start = edge.Item1, end = edge.Item2;
                double startZ = start.Z, endZ = end.Z;
                // Tested in order: both ends near the level adds nothing; only the start near adds
                // the start; only the end near adds the end; otherwise a point is interpolated
                // when the level lies strictly inside the widened Z range.
                if ((System.Math.Abs(startZ - level) < ResourceConstants.ReadDouble(82400) ? (System.Math.Abs(endZ - level) < ResourceConstants.ReadDouble(82408) ? 1 : 0) : ResourceConstants.ReadInt32(82416)) != 0) continue;
                else if ((System.Math.Abs(startZ - level) < ResourceConstants.ReadDouble(82420) ? ((System.Math.Abs(endZ - level) >= ResourceConstants.ReadDouble(82428) ? 0 : 1) == ResourceConstants.ReadInt32(82436) ? 1 : 0) : ResourceConstants.ReadInt32(82440)) != 0) points.Add(start);
                else if ((System.Math.Abs(endZ - level) < ResourceConstants.ReadDouble(82444) ? ((System.Math.Abs(startZ - level) >= ResourceConstants.ReadDouble(82452) ? 0 : 1) == ResourceConstants.ReadInt32(82460) ? 1 : 0) : ResourceConstants.ReadInt32(82464)) != 0) points.Add(end);
                else if ((level > System.Math.Min(startZ, endZ) - ResourceConstants.ReadDouble(82468) ? (level < System.Math.Max(startZ, endZ) + ResourceConstants.ReadDouble(82476) ? 1 : 0) : ResourceConstants.ReadInt32(82484)) != 0)
                {
                    double ratio = (level - startZ) / (endZ - startZ);
                    double x = start.X + ratio * (end.X - start.X), y = start.Y + ratio * (end.Y - start.Y);
                    points.Add(new Teigha.Geometry.Point3d(x, y, level));
                }
            }
            // Returns null when the expected point count is not reached.
            if (points.Count == ResourceConstants.ReadInt32(82492)) return ContourSegmentFactory.Invoke(points[ResourceConstants.ReadInt32(82496)], points[ResourceConstants.ReadInt32(82500)]);
            else return null;
        }
    }
}
