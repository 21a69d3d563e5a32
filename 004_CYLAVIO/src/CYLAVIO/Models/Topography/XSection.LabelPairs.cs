using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CYLAVIO.Models.Topography
{
	public partial class XSection : IDisposable
	{
		public void setLabelPairsParallel(double interval, int idx)
		{
			var localLabelPairs = new List<LabelPair>();
			if (idx == (int)code_defns.direction.left_to_right)
			{
				Parallel.ForEach(this.offElevPairs, off_elv =>
				{
					var offsetRD = Interpolation.ConvertFromXSOffset(off_elv.offset, this.xline);
					var coordLoc = offsetRD.ToString("F2") + " RD";

					// Create a new LabelPair object
					var labelPair = new LabelPair(
						(off_elv.offset.ToString("F2") + " m").PadRight(20) + // Label1 YZOffset
						coordLoc.PadRight(20) + // Label1_RD_Offset
						off_elv.elev.ToString("F2") + " m",    // Label1 YZElevation
						off_elv.offset,
						off_elv.elev
					);

					// List<T> is not thread-safe, so every add from the parallel body goes through
					// this lock. The resulting order is not deterministic.
					lock (localLabelPairs)
					{
						localLabelPairs.Add(labelPair);
					}
					return; // Continue with the next iteration
				});
			}
			else if (idx == (int)code_defns.direction.interval_only)
			{
				double maxOffset = 0.0;
				double minOffset = 0.0;

				// Max and Min throw InvalidOperationException if no points have been sampled.
				maxOffset = this.offElevPairs.Max(off_elv => off_elv.offset);
				minOffset = this.offElevPairs.Min(off_elv => off_elv.offset);

				// Worked example: minOffset 3.7, maxOffset 47.2 and interval 10 give labelStart =
				// floor(3.7)/10 = 0.37, truncated to 0. labelEnd is ceil(4.72)+1 = 6, so labels
				// are placed at 0, 10, …, 50. The outermost labels can lie beyond the sampled
				// range, where InterpolateElevation clamps the elevation.
				int labelStart = (int)(Math.Floor(minOffset) / interval);
				int labelEnd = (int)Math.Ceiling(maxOffset / interval) + 1;

				// Generate the labels at the evenly spaced cross-sectional lengths
				ParallelLoopResult result2 = Parallel.ForEach(Enumerable.Range(labelStart, labelEnd - labelStart), i =>
				{
					double locateOffset = i * interval;

					// Interpolate the elevation at the given offset
					double interpElevation = InterpolateElevation(locateOffset);
					double offsetRD = Interpolation.ConvertFromXSOffset(locateOffset, this.xline);
					var coordLoc = offsetRD.ToString("F2") + " RD";

					// Create a new LabelPair object
					var labelPair = new LabelPair(
						(locateOffset.ToString("F2") + " m").PadRight(20) + // Label1 YZOffset
						coordLoc.PadRight(20) + // Label1_RD_Offset
						interpElevation.ToString("F2") + " m", // Label1 YZElevation
						locateOffset,
						interpElevation
					);

					lock (localLabelPairs)
					{
						localLabelPairs.Add(labelPair);
					}
				});

				// Add labels at the start and end of the cross-section
				double elevation = InterpolateElevation(minOffset);
				localLabelPairs.Add(offset_2_rd(minOffset, elevation));

				elevation = InterpolateElevation(maxOffset);
				localLabelPairs.Add(offset_2_rd(maxOffset, elevation));
			}
			else if (idx == (int)code_defns.direction.right_to_left)
			{
				double maxOffset = 0.0;
				double minOffset = 0.0;

				maxOffset = this.offElevPairs.Max(off_elv => off_elv.offset);
				minOffset = this.offElevPairs.Min(off_elv => off_elv.offset);

				int labelStart = (int)(Math.Floor(minOffset) / interval);
				int labelEnd = (int)Math.Ceiling(maxOffset / interval) + 1;

				// Generate the labels at the evenly spaced cross-sectional lengths
				ParallelLoopResult result2 = Parallel.ForEach(Enumerable.Range(labelStart, labelEnd - labelStart), i =>
				{
					double locateOffset = i * interval;

					// Interpolate the elevation at the given offset
					double interpElevation = InterpolateElevation(locateOffset);
					double offsetRD = Interpolation.ConvertFromXSOffset(locateOffset, this.xline);
					var coordLoc = offsetRD.ToString("F2") + " RD";

					// Create a new LabelPair object
					var labelPair = new LabelPair(
						(locateOffset.ToString("F2") + " m").PadRight(20) + // Label1 YZOffset
						coordLoc.PadRight(20) + // Label1_RD_Offset
						interpElevation.ToString("F2") + " m", // Label1 YZElevation
						locateOffset,
						interpElevation
					);

					lock (localLabelPairs)
					{
						localLabelPairs.Add(labelPair);
					}
				});

				// Add labels at the start and end of the cross-section
				double elevation = InterpolateElevation(minOffset);
				localLabelPairs.Add(offset_2_rd(minOffset, elevation));

				elevation = InterpolateElevation(maxOffset);
				localLabelPairs.Add(offset_2_rd(maxOffset, elevation));

				// Add all elevation points
				ParallelLoopResult result = Parallel.ForEach(this.offElevPairs, off_elv =>
				{
					var offsetRD = Interpolation.ConvertFromXSOffset(off_elv.offset, this.xline);
					var coordLoc = offsetRD.ToString("F2") + " RD";

					// Create a new LabelPair object
					var labelPair = new LabelPair(
						(off_elv.offset.ToString("F2") + " m").PadRight(20) + // Label1 YZOffset
						coordLoc.PadRight(20) + // Label1_RD_Offset
						off_elv.elev.ToString("F2") + " m",    // Label1 YZElevation
						off_elv.offset,
						off_elv.elev
					);

					lock (localLabelPairs)
					{
						localLabelPairs.Add(labelPair);
					}
					return; // Continue with the next iteration

				});
			}

			// LabelPairs ends up in completion order, not in offset order.
			this.LabelPairs = localLabelPairs.ToList();
		}

		public double InterpolateElevation(double targetRD)
		{
			var sortedPoints = this.offElevPairs.OrderBy(p => p.offset).ToList();

			offElv lowerPoint = null;
			offElv upperPoint = null;
			double InterpElevation;

			// Lower is the last point at or before the target and upper is the first at or after
			// it. The loop stops at the upper point.
			foreach (var point in sortedPoints)
			{
				if (point.offset <= targetRD)
				{
					lowerPoint = point;
				}
				if (point.offset >= targetRD)
				{
					upperPoint = point;
					break;
				}
			}

			// Targets outside the sampled range take the elevation of the nearest end point; no
			// extrapolation is done.
			if (lowerPoint == null)
				return sortedPoints.First().elev;
			if (upperPoint == null)
				return sortedPoints.Last().elev;

			// Worked example: lower point (10, 100), upper (20, 104) and target 12.5 give a ratio
			// of 0.25 and an elevation of 101.
			double ratio = (targetRD - lowerPoint.offset) / (upperPoint.offset - lowerPoint.offset);
			// When the target hits a sampled offset exactly, the lower and upper points are the
			// same point, so the ratio is 0/0 (NaN). Setting it to 0 returns that point's
			// elevation.
			if (double.IsNaN(ratio)) ratio = 0;

			InterpElevation = lowerPoint.elev + ratio * (upperPoint.elev - lowerPoint.elev);

			return InterpElevation;
		}

		/// <summary>
		/// Calculates the elevation at the triangle intersection or at the specified cross-sectional length and convert it to a 2d point
		/// </summary>
		public void evaluateOffElevPairsFromTin(IEnumerable<ElementTriangle> triang, double intv)
		{
            var currentOffset = 0.0;

            var sections = new Line(this.xline.From, this.xline.To);
            try
            {
                // The length is rounded to 3 decimals so that floating residue in the accumulated
                // steps does not add a sample right at the end point. The end point is sampled
                // separately below.
                while (currentOffset < Math.Round(sections.Length, 3))
                {
                    double reOrigiedOffset = this.xline.length;
                    // Get the elevation at the current sampling location
                    Point3d pt = sections.GetPointAtDist(currentOffset); // get 2-D coords of sample
                    double elevationIntersection = this.get_elevation_from_3dface(triang, new Point2d(pt.X, pt.Y));
                    // Create an instance of the offElv class and add it to the list
                    if (elevationIntersection != code_defns.VOID_ELEV)
                    {
                        // Offsets are counted back from the line length, so they measure from the
                        // end point. Worked example: with length 50 and intv 5, distances 0, 5, …,
                        // 45 are stored as offsets 50, 45, …, 5, in descending order.
                        var point = new offElv(reOrigiedOffset - currentOffset, elevationIntersection);
                        point.setXY(pt.X, pt.Y);
                        this.offElevPairs.Add(point);
                    }

                    // Move to the next sampling location
                    currentOffset += intv;
                }

                // for last point if missed due to rounding
                double end_dist = this.xline.length;
                this.cpDist = end_dist;
                Point3d endPt = sections.GetPointAtDist(sections.Length);
                double elevationIntersection2 = this.get_elevation_from_3dface(triang, new Point2d(endPt.X, endPt.Y));
                // Create an instance of the offElv class and add it to the list
                if (elevationIntersection2 != code_defns.VOID_ELEV)
                {
                    // The end point lies at the line's full length from the start, so its offset
                    // counted back from the end is 0 whatever the step.
                    var point = new offElv(end_dist - sections.Length, elevationIntersection2);
                    point.setXY(endPt.X, endPt.Y);
                    this.offElevPairs.Add(point);
                }

                // With four points or fewer, the extents and area are left untouched and cpDist
                // keeps the line length.
                if (this.offElevPairs.Count <= 4) return;
                this.setCpDist();

                // Order the points in ascending order just in case of nonsequential offsets            
                if (this.offElevPairs.Count > 4) this.offElevPairs.OrderBy(p => p.offset);

                if (this.offElevPairs.Count > 4)
                {
                    // calculate cross section propertie                
                    this.pipeDist = (this.offElevPairs.Max(p => p.offset) - this.offElevPairs.Min(p => p.offset));

                    this.maxLowerAreaDist = (this.offElevPairs.Max(p => p.elev) - this.offElevPairs.Min(p => p.elev));
                    this.minLowerAreaElev = this.offElevPairs.Min(p => p.elev);
                    this.maxLowerAreaElev = this.offElevPairs.Max(p => p.elev);
                    // The area is rounded to 3 decimals and then reduced by 0.001.
                    this.area = Math.Round(this.getArea(), 3) - 0.001;
                }

            }
            finally
            {
                // The Line is a temporary object built only for distance queries, so it is
                // disposed here even if sampling throws.
                sections?.Dispose();
            }
        }

		public void setProperties()
		{
			this.pipeDist = this.offElevPairs.Max(p => p.offset) - this.offElevPairs.Min(p => p.offset);
			// Unlike evaluateOffElevPairsFromTin, this floors the elevation span and the maximum
			// elevation to whole units.
			this.maxLowerAreaDist = Math.Floor(this.offElevPairs.Max(p => p.elev) - this.offElevPairs.Min(p => p.elev));
			this.minLowerAreaElev = this.offElevPairs.Min(p => p.elev);
			this.maxLowerAreaElev = Math.Floor(this.offElevPairs.Max(p => p.elev));
			this.area = Math.Round(this.getArea(), 3) - 0.001;
		}

		public void setCpDist()
		{
			double RtearDist = this.offElevPairs.Max(p => p.offset);
			double LtearDist = this.offElevPairs.Min(p => p.offset);
			// cpDist is set to the smallest offset. RtearDist is computed but not stored.
			this.cpDist = LtearDist;
		}
	}
}
