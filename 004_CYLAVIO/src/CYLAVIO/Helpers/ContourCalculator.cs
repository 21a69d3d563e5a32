/*
 * Defines contour segments between two 3D points and a tolerance-based comparer for 2D points,
 * along with small helper objects that a contour builder uses to hold state captured by its
 * filters over edges, elevations and segments. Segment endpoints are read and written through
 * shared delegates in Singletons rather than by direct field access. The comparer puts points into
 * grid cells whose size is the tolerance, and counts two points as equal when their distance is
 * below that tolerance. The SegmentChain helpers share one ContourContext set, so a segment
 * recorded there no longer matches.
 */
using Singletons;
using CYLAVIO.Models.Topography;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
	public class ContSegment
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private global::Teigha.Geometry.Point3d _start;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private global::Teigha.Geometry.Point3d _end;

		public global::Teigha.Geometry.Point3d Start
		{
			get
			{
				return _start;
			}
			set
			{
				_start = value;
			}
		}

		public global::Teigha.Geometry.Point3d End
		{
			get
			{
				return _end;
			}
			set
			{
				_end = value;
			}
		}

		public global::Teigha.Geometry.Point2d Start2D
		{
			get
			{
				// The start point is read again after the first coordinate is taken, because that
				// reader takes the point by ref and may change the local copy.
				global::Teigha.Geometry.Point3d pt = Singletons.ContourSegmentStartReader.Invoke(this);
				double x = Singletons.Point3dPlanarCoordinateReader.Invoke(ref pt);
				pt = Singletons.ContourSegmentStartReader.Invoke(this);
				return new global::Teigha.Geometry.Point2d(x, Singletons.Point3dYReader.Invoke(ref pt));
			}
		}

		public global::Teigha.Geometry.Point2d End2D
		{
			get
			{
				global::Teigha.Geometry.Point3d pt = Singletons.ContourSegmentEndGetter.Invoke(this);
				double x = Singletons.Point3dPlanarCoordinateReader.Invoke(ref pt);
				pt = Singletons.ContourSegmentEndGetter.Invoke(this);
				return new global::Teigha.Geometry.Point2d(x, Singletons.Point3dYReader.Invoke(ref pt));
			}
		}

		/// <summary>
		/// Both endpoints are assigned through the shared setter delegates, not through the backing
		/// fields.
		/// </summary>
		public ContSegment(global::Teigha.Geometry.Point3d start, global::Teigha.Geometry.Point3d end)
		{
			Singletons.ContourSegmentStartSetter.Invoke(this, start);
			Singletons.ContourSegmentEndSetter.Invoke(this, end);
		}
	}
	public class Point2dComparer : IEqualityComparer<Point2d>
	{
		private readonly double _tolerance;

		public Point2dComparer(double tolerance = 0.0001)
		{
			_tolerance = tolerance;
		}

		public bool Equals(Point2d first, Point2d second)
		{
			// The distance must be strictly below the tolerance, so two points exactly one
			// tolerance apart are not equal.
			return Singletons.Point2dDistanceCalculator.Invoke(ref first, second) < _tolerance;
		}

		public int GetHashCode(Point2d pt)
		{
			// Each coordinate is divided by the tolerance and floored to give a cell index; with
			// the default tolerance of 0.0001, a value of 1.23456 gives 12345.
			int cellX = (int)Math.Floor(Singletons.Point2dCoordinateReader.Invoke(ref pt) / _tolerance);
			int cellY = (int)Math.Floor(Singletons.Point2dXYAccessor.Invoke(ref pt) / _tolerance);
			return cellX * Singletons.ResourceConstants.ReadInt32(82836) ^ cellY;
		}
	}
}

namespace Singletons
{
	internal partial class ContourBuilder
	{
		private sealed class EdgeLevelFilter
		{
			public Edge2 Edge;

			internal bool SameLevelAs(Edge2 other)
			{
				// If the minimum elevations differ, the result comes from a stored constant; only
				// when they match are the upper Z values compared.
				return ((EdgeMinElevationGetter.Call(other) != EdgeMinElevationGetter.Call(Edge)) ? ResourceConstants.ReadInt32(233316) : ((EdgeUpperZReader.Call(other) == EdgeUpperZReader.Call(Edge)) ? 1 : 0)) != 0;
			}
		}

		private sealed class ContourState
		{
			public ConcurrentDictionary<Point3d, int> PointIndices;

			internal bool AddIndex(Point3d point, int index)
			{
				CacheWriter.Call(PointIndices, point, index);
				// The return value comes from a stored constant and does not depend on the outcome
				// of the write.
				return ResourceConstants.ReadInt32(233320) != 0;
			}
		}

		private sealed class ElevationBucket
		{
			public double Elevation;

			internal Point3d AdjustPoint(Point3d point)
			{
				// This is an exact floating-point comparison: only a point lying precisely at this
				// elevation is lowered by a stored offset, and its X and Y stay the same.
				if (Point3dZReader.Invoke(ref point) == Elevation)
				{
					return new Point3d(Point3dPlanarCoordinateReader.Invoke(ref point), Point3dYReader.Invoke(ref point), Point3dZReader.Invoke(ref point) - ResourceConstants.ReadDouble(233324));
				}
				return point;
			}
		}

		private sealed class EdgeLevelBucket
		{
			public double Elevation;

			internal bool InElevationRange(Edge2 edge)
			{
				// If the edge's minimum Z is above the elevation, or is NaN, a stored flag is
				// returned; otherwise the result depends on whether the elevation exceeds the
				// edge's maximum Z.
				if (!(EdgeMinZReader.Call(edge) <= Elevation))
				{
					return ResourceConstants.ReadInt32(233336) != 0;
				}
				return (!(Elevation <= EdgeMaxZReader.Call(edge)) ? 1 : 0) == ResourceConstants.ReadInt32(233332);
			}
		}

		private sealed class ContourContext
		{
			public HashSet<CYLAVIO.Helpers.ContSegment> Segments;
		}

		/// <summary>
		/// Holds the current point, the shared set of used segments, and two filters for segments
		/// that meet that point at their start or at their end.
		/// </summary>
		private sealed class SegmentChain
		{
			public Point2d Point;

			public ContourBuilder.ContourContext SegmentSet;

			public Func<CYLAVIO.Helpers.ContSegment, bool> StartFilter;

			public Func<CYLAVIO.Helpers.ContSegment, bool> EndFilter;

			// A neighbour at the current point is taken only if no walk has used it yet.
			internal bool MatchesForward(CYLAVIO.Helpers.ContSegment s) => !SegmentSet.Segments.Contains(s);

			internal bool MatchesBackward(CYLAVIO.Helpers.ContSegment s) => !SegmentSet.Segments.Contains(s);
		}
	}
}
