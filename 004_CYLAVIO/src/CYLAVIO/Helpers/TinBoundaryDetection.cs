/*
 * Orders directed TIN edges into a chain of points, and counts edges whichever way round they are
 * given. ExtractBoundaryPoints indexes edges by their start point using PointComparer, which
 * treats points less than 0.001 apart as equal, then follows successors from one start point.
 * EdgeComparer reuses PointComparer so that an edge matches its reverse. IncrementEdgeCount adds
 * to whichever orientation its dictionary already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public static partial class TinBoundaryDetection
    {
        private static List<Point3d> ExtractBoundaryPoints(
            List<(Point3d p1, Point3d p2)> tinEdges)
        {
            var boundary = new List<Point3d>();

            // Each start point maps to all of its end points; GroupBy matches points exactly,
            // while later lookups in the dictionary match within tolerance.
            var boundaryMap = tinEdges
                .GroupBy(e => e.p1)
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(e => e.p2).ToList(),
                    new PointComparer()
                );

            if (boundaryMap.Count == 0)
                return boundary;

            // The walk starts from whichever key the dictionary enumerates first.
            var start = boundaryMap.First().Key;

            boundary.Add(start);

            var current = start;

            // A chain holds at most one point per edge plus the start; edges A→B, B→C, C→A give A,
            // B, C, A, and the walk stops when it returns to A.
            while (boundary.Count < tinEdges.Count + 1)
            {
                if (!boundaryMap.TryGetValue(current, out var next))
                    break;

                if (next.Count == 0)
                    break;

                var n = next[0];

                boundary.Add(n);

                // Removing the successor just used stops a later visit to the same point from
                // taking that edge again.
                boundaryMap[current].Remove(n);

                current = n;

                if (current.Equals(start))
                    break;
            }

            return boundary;
        }

        class PointComparer : IEqualityComparer<Point3d>
        {
            const double TOL = 0.001;

            public bool Equals(Point3d a, Point3d b)
            {
                return a.DistanceTo(b) < TOL;
            }

            public int GetHashCode(Point3d p)
            {
                // A shared hash keeps points within tolerance in the same bucket; Equals decides
                // the match.
                return 0;
            }
        }

        partial class EdgeComparer : IEqualityComparer<(Point3d, Point3d)>
        {
            PointComparer pc = new PointComparer();

            // The same edge either way round.
            public bool Equals((Point3d, Point3d) a, (Point3d, Point3d) b)
                => (pc.Equals(a.Item1, b.Item1) && pc.Equals(a.Item2, b.Item2)) || (pc.Equals(a.Item1, b.Item2) && pc.Equals(a.Item2, b.Item1));

            public int GetHashCode((Point3d, Point3d) edge)
            {
                int h1 = pc.GetHashCode(edge.Item1);
                int h2 = pc.GetHashCode(edge.Item2);

                // Both hashes are always 0, so every edge hashes to 0 and Equals alone decides a
                // match.
                return h1 ^ h2;
            }
        }

        private static void IncrementEdgeCount(
            Dictionary<(Point3d, Point3d), int> dict,
            Point3d a,
            Point3d b)
        {
            var key1 = (a, b);
            var key2 = (b, a);

            // The reversed key is checked first, so B→A after A→B adds to the existing (A, B)
            // entry rather than creating a second one.
            if (dict.ContainsKey(key2))
                dict[key2]++;
            else if (dict.ContainsKey(key1))
                dict[key1]++;
            else
                dict[key1] = 1;
        }
    }
}
