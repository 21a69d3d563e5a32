/*
 * Hashes pairs of 3D points as edges, rounding each endpoint's coordinates to a set number of
 * decimals first, so that nearly coincident points can hash alike.
 */
using System;
using System.Collections.Generic;
using Teigha.Geometry;

namespace CYLAVIO.Models.Cadaster
{
    public partial class EdgeComparer : IEqualityComparer<(Point3d, Point3d)>
    {
        private readonly int _precision;

        public EdgeComparer(int precision = 4)
        {
            _precision = precision;
        }

        public int GetHashCode(ValueTuple<Teigha.Geometry.Point3d, Teigha.Geometry.Point3d> edge)
        {
            var a = Round(edge.Item1);
            var b = Round(edge.Item2);
            // XOR is order-independent, so (A, B) and (B, A) give the same hash.
            return a.GetHashCode() ^ b.GetHashCode();
        }

        private Point3d Round(Point3d p)
        {
            // With precision 4, X = 1.00004 rounds to 1.0.
            return new Point3d(Math.Round(p.X, _precision), Math.Round(p.Y, _precision), Math.Round(p.Z, _precision));
        }
    }

}
