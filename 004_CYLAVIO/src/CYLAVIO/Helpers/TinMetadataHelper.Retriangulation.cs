/*
 * Rebuilds a TIN from a list of triangle faces, then draws it and records it in the metadata
 * store. ReTriangulate snaps the faces' corner points to a grid to merge near-duplicates and turns
 * each distinct triangle edge into a constraint segment. TriangleNet then builds a conforming
 * Delaunay mesh over the convex hull with quality refinement. The resulting faces are drawn on a
 * layer created from the TIN path, tagged with extended data and summarized in a TinMetadata
 * record before the TIN view and editor are refreshed. A progress window stays open throughout and
 * is disposed in the finally block on every exit.
 */
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using Vertex = TriangleNet.Geometry.Vertex;
using Polygon = TriangleNet.Geometry.Polygon;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        public static void ReTriangulate(List<TriFace> tris, string mergedName)
        {

            Document  document = Application.DocumentManager.MdiActiveDocument;
            Database  database = document.Database;
            ProgressWindowService progress = new ProgressWindowService();
            try
            {
                progress.Show("Re-Triangulate");
                // The step counts, the tolerance and the grid scale come from ResourceConstants;
                // because gridScale is a constant divided by the tolerance, one snap cell measures
                // tolerance divided by that constant.
                int total = ResourceConstants.ReadInt32(125392);
                int counter = ResourceConstants.ReadInt32(125396);
                double tolerance = ResourceConstants.ReadDouble(125400);

                double gridScale = (ResourceConstants.ReadDouble(125408) / tolerance);
                List<Point3d> points = Debug.GetPointsFromTriFace(tris);

                Polygon polygon = new Polygon();
                Dictionary<(long, long), Vertex> gridVertices = new Dictionary<(long, long), Vertex>();
                Dictionary<Point3d, Vertex> pointVertices = new Dictionary<Point3d, Vertex>(new PointToleranceComparer(tolerance));
                Dictionary<int, Vertex> verticesById = new Dictionary<int, Vertex>();

                foreach (Point3d point in points)
                {
                    // Points are merged by rounding scaled X and Y to integers, so Z plays no part
                    // in the merge; with a gridScale of 1000, X values of 12.3456 and 12.3459 both
                    // give 12346 and share one vertex.
                    long keyX = (long)Math.Round(point.X * gridScale);
                    long keyY = (long)Math.Round(point.Y * gridScale);
                    if (gridVertices.TryGetValue((keyX, keyY), out Vertex vertex) == false)
                    {
                        var newVertex = new Vertex(point.X, point.Y);
                        // IDs run 0, 1, 2 and so on in creation order, which lets verticesById map
                        // the IDs packed into the edge keys back to vertices.
                        newVertex.ID = verticesById.Count;
                        newVertex.Z = point.Z;
                        vertex = newVertex;
                        polygon.Add(vertex);
                        gridVertices.Add((keyX, keyY), vertex);
                        verticesById.Add(vertex.ID, vertex);
                    }
                    // Every input point, including a merged duplicate, maps to the vertex of its
                    // grid cell, so the face corners below can be looked up directly.
                    pointVertices[point] = gridVertices[(keyX, keyY)];
                }
                counter += 3;
                progress.SetProgress(counter * 100 / total);
                // The set keeps each edge key once, so an edge is added as a segment no more than
                // once per distinct key.
                HashSet<long> edgeKeys = new HashSet<long>();
                foreach (TriFace face in tris)
                {
                    Vertex first = pointVertices[face.Index1];
                    Vertex second = pointVertices[face.Index2];
                    Vertex third = pointVertices[face.Index3];
                    edgeKeys.Add(MakeEdgeKey(first, second));
                    edgeKeys.Add(MakeEdgeKey(second, third));
                    edgeKeys.Add(MakeEdgeKey(third, first));
                }
                foreach (long edgeKey in edgeKeys)
                {
                    // Each key is split into the start ID in its high 32 bits and the end ID in
                    // its low 32 bits.
                    int startId = (int)(edgeKey >> 32);
                    int endId = (int)(edgeKey & 0xFFFFFFFFL);
                    Vertex start = verticesById[startId];
                    Vertex end = verticesById[endId];
                    // The tolerance of 1 skips any edge whose ends lie within one unit of each
                    // other in both X and Y.
                    AddSegmentIfDistinct(polygon, start, end, 1);
                }
                counter += 6;
                progress.SetProgress(counter * 100 / total);
                // Convex makes TriangleNet mesh the whole convex hull, and ConformingDelaunay lets
                // it split segments, with SegmentSplitting controlling that splitting.
                ConstraintOptions constraintOptions = new ConstraintOptions()
                {
                    ConformingDelaunay = true,
                    Convex = true,
                    SegmentSplitting = ResourceConstants.ReadInt32(125460)
                };
                // Refinement adds points until triangles meet the minimum angle and the maximum
                // area.
                QualityOptions qualityOptions = new QualityOptions()
                {
                    MinimumAngle = ResourceConstants.ReadDouble(125464),
                    MaximumArea = ResourceConstants.ReadDouble(125472)
                };
                var mesh = polygon.Triangulate(constraintOptions, qualityOptions);

                List<TriFace> triFaces = ConvertMeshToTriFaces(mesh);
                // An empty mesh closes the progress window and returns before any layer, drawing
                // or metadata is created.
                if (triFaces.Count == 0)
                {
                    progress.Close();
                    return;
                }

                counter += 5;
                progress.SetProgress(counter * 100 / total);

                String tinOrigin = Helper.GetTinOrigin();

                String tinLocation = System.IO.Path.Combine(UserSettingsPath.TinFolder, mergedName);
                Helper.CreateLayer(database, tinLocation,true,true);
                // The extended data holds the registered application name, then the merged name,
                // then the TIN origin.
                TypedValue[] xdataValues =
                {
            new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp),
            new TypedValue((int)DxfCode.ExtendedDataAsciiString, mergedName),
            new TypedValue((int)DxfCode.ExtendedDataAsciiString, tinOrigin),
            };

                ResultBuffer resultBuffer = new ResultBuffer(xdataValues);
                // The handle stored in the metadata comes from the first drawn object.
                ObjectIdCollection objectIds = Helper.DrawTriFaces(triFaces, tinLocation, resultBuffer, false, ResourceConstants.ReadInt32(125532));
                double area = triFaces.GetArea();
                double triangleCount = triFaces.GetTriangleCount();
                List<Point3d> meshPoints = Debug.GetPointsFromTriFace(triFaces);

                // A new TIN starts with its original and current area, triangle count and point
                // count equal.
                TinMetadata metadata = new TinMetadata
                {
                    TinOrigin = tinOrigin,
                    CADName = mergedName,
                    TINLocation = tinLocation,
                    Handle = objectIds[0].Handle.ToString(),
                    OriginalArea = area,
                    OriginalTriangleCount = triangleCount,
                    OriginalPointCount = meshPoints.Count(),
                    CurrentArea = area,
                    CurrentTriangleCount = triangleCount,
                    CurrentPointCount = meshPoints.Count(),
                    TinSettingsTQmin = ResourceConstants.ReadInt32(125536),
                    TinSettingsTQarea = ResourceConstants.ReadInt32(125540),
                    BoundaryPolyLineCount = ResourceConstants.ReadInt32(125544)

                };
                TinMetadataDB.SaveMetadata(metadata);
                counter += ResourceConstants.ReadInt32(125548);
                progress.SetProgress(counter * 100 / total);
                progress.Close();
                // The TIN view model is refreshed only when it exists.
                if (EntryPoint.tmVM != null)
                    EntryPoint.tmVM.Refresh(document);
                Helper.RegenEditor(document.Editor);

            }
            finally
            {
                if (null != progress)
                    progress.Dispose();
            }
        }
        /// <summary>
        /// Returns the first point within the tolerance on all three axes, otherwise the first
        /// point in the list; an empty list makes that fallback throw.
        /// </summary>
        static Point3d FindMatchingPoint(Point3d target, List<Point3d> points, double tolerance)
        {
            foreach (var point in points)
            {
                if (Math.Abs(target.X - point.X) < tolerance
                    && Math.Abs(target.Y - point.Y) < tolerance
                    && Math.Abs(target.Z- point.Z) < tolerance )
                    return point;
            }
            return points[0];
        }


        /// <summary>
        /// Compares every point with each point kept so far, so the cost grows with the square of
        /// the count; the first point of each close group is the one kept.
        /// </summary>
        static List<Point3d> DeduplicatePoints(List<Point3d> points, double tolerance)
        {
            List<Point3d> uniquePoints = new List<Point3d>();

            foreach (var point in points)
            {
                bool isUnique = true;
                foreach (var existing in uniquePoints)
                {
                    if (Math.Abs(point.X - existing.X) < tolerance
                        && Math.Abs(point.Y - existing.Y) < tolerance
                         && Math.Abs(point.Z - existing.Z) < tolerance)
                    {
                        isUnique = false;
                        break;
                    }
                }

                if (isUnique == true)
                    uniquePoints.Add(point);
            }

            return uniquePoints;
        }
        /// <summary>
        /// Only X and Y are compared, so two vertices that differ only in Z produce no segment.
        /// </summary>
        static void AddSegmentIfDistinct(Polygon polygon, Vertex start, Vertex end, double tolerance = 1e-7)
        {
            if (Math.Abs(start.X - end.X) < tolerance
                && Math.Abs(start.Y - end.Y) < tolerance)
            {
                return;
            }
            polygon.Add(new Segment(start, end), true);
        }
    }
}
