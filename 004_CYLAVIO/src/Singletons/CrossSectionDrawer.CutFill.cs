/*
 * Computes four cut/fill totals from triangulated terrain faces against one threshold elevation,
 * in two mirrored halves: the ceil totals come first, then the floor totals. Each half first takes
 * whole faces chosen by one CutFillParameters predicate, then takes the faces chosen by a second
 * predicate and splits them with BuildCornerPoints. For every accepted piece, its plan area goes
 * into a 2d total, and its mean depth from MeanElevationAboveBelowCalculator times that area goes
 * into a 3d total. The starting totals, the count limits, the point indexes and the byReference
 * flag are all read from ResourceConstants.
 */
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
	internal partial class CrossSectionDrawer
	{
		/// <summary>
		/// The "3d" results are sums of depth times plan area, not surface areas. For example, a
		/// piece with plan area 5.0 and mean depth 2.0 adds 5.0 to the 2d total and 10.0 to the 3d
		/// total.
		/// </summary>
		public static (double ceilArea3d, double floorArea3d, double ceilArea2d, double floorArea2d) ComputeCutFill(List<TriFace> faces, double threshold)
		{
			// Only threshold is set here; the face-selection predicates below read it from this
			// instance.
			CutFillParameters parameters = new CutFillParameters();
			parameters.threshold = threshold;
			// The accumulators begin at stored values rather than at literal zeros, so each total
			// is that start value plus the contributions below.
			double floorArea2d = ResourceConstants.ReadDouble(131136);
			double ceilArea2d = ResourceConstants.ReadDouble(131144);
			double floorArea3d = ResourceConstants.ReadDouble(131152);
			double ceilArea3d = ResourceConstants.ReadDouble(131160);
			// This flag goes to every depth calculation in the ceil half, and it also gates the
			// split-face pass below.
			bool byReference = ResourceConstants.ReadInt32(131168) != 0;
			List<TriFace> list = faces.Where(parameters.IsBelowThreshold).ToList();
			// Whole faces are summed only when their count exceeds a stored limit; otherwise none
			// of them contribute.
			if (list.Count > ResourceConstants.ReadInt32(131172))
			{
				foreach (TriFace item in list)
				{
					// The plan area is read from the face itself, not recomputed from its corners.
					ceilArea2d += TriFacePlanAreaReader.Invoke(item);
					Point3dCollection corners = new Point3dCollection();
					corners.Add(TriFaceFirstVertexReader.Invoke(item));
					corners.Add(TriFaceSecondVertexReader.Invoke(item));
					corners.Add(TriFaceThirdVertexReader.Invoke(item));
					// The three face vertices are collected so the mean depth relative to the
					// threshold is taken over the whole triangle.
					double depth = MeanElevationAboveBelowCalculator.Call(corners, parameters.threshold, byReference);
					ceilArea3d += depth * TriFacePlanAreaReader.Invoke(item);
				}
			}
			// Faces matched by IsInUpperBand are split at the threshold, and only the part that
			// rises above it is counted.
			list = faces.Where(parameters.IsInUpperBand).ToList();
			foreach (TriFace item2 in list)
			{
				(Point3dCollection firstPart, Point3dCollection secondPart) = BuildCornerPoints(TriFaceFirstVertexReader.Invoke(item2), TriFaceSecondVertexReader.Invoke(item2), TriFaceThirdVertexReader.Invoke(item2), parameters.threshold);
				// When firstPart has points, the face is skipped if the stored flag is nonzero;
				// when it is empty, the face is skipped if secondPart has the stored count.
				if ((firstPart.Count != 0) ? (ResourceConstants.ReadInt32(131180) != 0) : (secondPart.Count == ResourceConstants.ReadInt32(131176)))
				{
					continue;
				}
				// Only the maximum of each part is used in this half; the minimum matters in the
				// floor half.
				var (firstMin, firstMax) = PointElevationRangeCalculator.Call(firstPart);
				var (secondMin, secondMax) = PointElevationRangeCalculator.Call(secondPart);
				// When byReference is false, faces in this pass contribute nothing.
				if (byReference)
				{
					// firstPart is preferred; secondPart is tried only when firstPart never
					// exceeds the threshold.
					if (firstMax > parameters.threshold)
					{
						// A part with the stored point count is cut into two triangles from fixed
						// stored indexes, and each triangle gets its own area and depth. Any other
						// part is measured as one polygon.
						if (firstPart.Count == ResourceConstants.ReadInt32(131184))
						{
							Point3dCollection firstTriangle = new Point3dCollection();
							firstTriangle.Add(firstPart[ResourceConstants.ReadInt32(131188)]);
							firstTriangle.Add(firstPart[ResourceConstants.ReadInt32(131192)]);
							firstTriangle.Add(firstPart[ResourceConstants.ReadInt32(131196)]);
							double depth = MeanElevationAboveBelowCalculator.Call(firstTriangle, parameters.threshold, byReference);
							double area = PointCollectionAreaCalculator.Call(firstTriangle);
							ceilArea2d += area;
							double volume = depth * area;
							ceilArea3d += volume;
							Point3dCollection secondTriangle = new Point3dCollection();
							secondTriangle.Add(firstPart[ResourceConstants.ReadInt32(131200)]);
							secondTriangle.Add(firstPart[ResourceConstants.ReadInt32(131204)]);
							secondTriangle.Add(firstPart[ResourceConstants.ReadInt32(131208)]);
							depth = MeanElevationAboveBelowCalculator.Call(secondTriangle, parameters.threshold, byReference);
							area = PointCollectionAreaCalculator.Call(secondTriangle);
							ceilArea2d += area;
							volume = depth * area;
							ceilArea3d += volume;
						}
						else
						{
							double area = PointCollectionAreaCalculator.Call(firstPart);
							ceilArea2d += area;
							double depth = MeanElevationAboveBelowCalculator.Call(firstPart, parameters.threshold, byReference);
							ceilArea3d += area * depth;
						}
					}
					else
					{
						// A face whose two parts both stay at or below the threshold adds nothing
						// to the ceil totals.
						if (!(secondMax > parameters.threshold))
						{
							continue;
						}
						// This mirrors the firstPart branch, using the same split-or-whole rule
						// but with its own stored count and indexes.
						if (secondPart.Count == ResourceConstants.ReadInt32(131212))
						{
							Point3dCollection firstTriangle = new Point3dCollection();
							firstTriangle.Add(secondPart[ResourceConstants.ReadInt32(131216)]);
							firstTriangle.Add(secondPart[ResourceConstants.ReadInt32(131220)]);
							firstTriangle.Add(secondPart[ResourceConstants.ReadInt32(131224)]);
							double depth = MeanElevationAboveBelowCalculator.Call(firstTriangle, parameters.threshold, byReference);
							double area = PointCollectionAreaCalculator.Call(firstTriangle);
							ceilArea2d += area;
							double volume = depth * area;
							ceilArea3d += volume;
							Point3dCollection secondTriangle = new Point3dCollection();
							secondTriangle.Add(secondPart[ResourceConstants.ReadInt32(131228)]);
							secondTriangle.Add(secondPart[ResourceConstants.ReadInt32(131232)]);
							secondTriangle.Add(secondPart[ResourceConstants.ReadInt32(131236)]);
							depth = MeanElevationAboveBelowCalculator.Call(secondTriangle, parameters.threshold, byReference);
							area = PointCollectionAreaCalculator.Call(secondTriangle);
							ceilArea2d += area;
							volume = depth * area;
							ceilArea3d += volume;
						}
						else
						{
							double area = PointCollectionAreaCalculator.Call(secondPart);
							ceilArea2d += area;
							double depth = MeanElevationAboveBelowCalculator.Call(secondPart, parameters.threshold, byReference);
							ceilArea3d += area * depth;
						}
					}
				}
			}
			// The floor half reloads the flag from a separate stored value, so the two halves can
			// pass different modes to the depth calculator.
			byReference = ResourceConstants.ReadInt32(131248) != 0;
			// Whole faces matched by IsAboveLowerBound feed the floor totals, subject to their own
			// stored count limit.
			list = faces.Where(parameters.IsAboveLowerBound).ToList();
			if (list.Count > ResourceConstants.ReadInt32(131252))
			{
				foreach (TriFace item3 in list)
				{
					floorArea2d += TriFacePlanAreaReader.Invoke(item3);
					Point3dCollection corners = new Point3dCollection();
					corners.Add(TriFaceFirstVertexReader.Invoke(item3));
					corners.Add(TriFaceSecondVertexReader.Invoke(item3));
					corners.Add(TriFaceThirdVertexReader.Invoke(item3));
					double depth = MeanElevationAboveBelowCalculator.Call(corners, parameters.threshold, byReference);
					// The plan area is read again here, so the 3d term uses the same area that was
					// added to floorArea2d.
					floorArea3d += depth * TriFacePlanAreaReader.Invoke(item3);
				}
			}
			// Faces matched by IsOutsideBand are split at the threshold, and only the part that
			// dips below it is counted.
			list = faces.Where(parameters.IsOutsideBand).ToList();
			foreach (TriFace item4 in list)
			{
				(Point3dCollection firstPart, Point3dCollection secondPart) = BuildCornerPoints(TriFaceFirstVertexReader.Invoke(item4), TriFaceSecondVertexReader.Invoke(item4), TriFaceThirdVertexReader.Invoke(item4), parameters.threshold);
				// The skip test has the same shape as in the ceil pass but uses its own stored
				// constants.
				if ((firstPart.Count != 0) ? (ResourceConstants.ReadInt32(131260) != 0) : (secondPart.Count == ResourceConstants.ReadInt32(131256)))
				{
					continue;
				}
				var (firstMin, firstMax) = PointElevationRangeCalculator.Call(firstPart);
				var (secondMin, secondMax) = PointElevationRangeCalculator.Call(secondPart);
				// Unlike the ceil split pass, this branch does not depend on byReference;
				// firstPart is used whenever its minimum is below the threshold.
				if (firstMin < parameters.threshold)
				{
					// A part with the stored point count is split into two triangles by stored
					// indexes before measuring.
					if (firstPart.Count == ResourceConstants.ReadInt32(131264))
					{
						Point3dCollection firstTriangle = new Point3dCollection();
						firstTriangle.Add(firstPart[ResourceConstants.ReadInt32(131268)]);
						firstTriangle.Add(firstPart[ResourceConstants.ReadInt32(131272)]);
						firstTriangle.Add(firstPart[ResourceConstants.ReadInt32(131276)]);
						double depth = MeanElevationAboveBelowCalculator.Call(firstTriangle, parameters.threshold, byReference);
						double area = PointCollectionAreaCalculator.Call(firstTriangle);
						floorArea2d += area;
						double volume = depth * area;
						floorArea3d += volume;
						Point3dCollection secondTriangle = new Point3dCollection();
						secondTriangle.Add(firstPart[ResourceConstants.ReadInt32(131280)]);
						secondTriangle.Add(firstPart[ResourceConstants.ReadInt32(131284)]);
						secondTriangle.Add(firstPart[ResourceConstants.ReadInt32(131288)]);
						depth = MeanElevationAboveBelowCalculator.Call(secondTriangle, parameters.threshold, byReference);
						area = PointCollectionAreaCalculator.Call(secondTriangle);
						floorArea2d += area;
						volume = depth * area;
						floorArea3d += volume;
					}
					else
					{
						double area = PointCollectionAreaCalculator.Call(firstPart);
						floorArea2d += area;
						double depth = MeanElevationAboveBelowCalculator.Call(firstPart, parameters.threshold, byReference);
						floorArea3d += area * depth;
					}
				}
				else
				{
					// A face with neither part below the threshold is skipped.
					if (!(secondMin < parameters.threshold))
					{
						continue;
					}
					// This mirrors the firstPart branch above, using the secondPart points
					// instead.
					if (secondPart.Count == ResourceConstants.ReadInt32(131292))
					{
						Point3dCollection firstTriangle = new Point3dCollection();
						firstTriangle.Add(secondPart[ResourceConstants.ReadInt32(131296)]);
						firstTriangle.Add(secondPart[ResourceConstants.ReadInt32(131300)]);
						firstTriangle.Add(secondPart[ResourceConstants.ReadInt32(131304)]);
						double depth = MeanElevationAboveBelowCalculator.Call(firstTriangle, parameters.threshold, byReference);
						double area = PointCollectionAreaCalculator.Call(firstTriangle);
						floorArea2d += area;
						double volume = depth * area;
						floorArea3d += volume;
						Point3dCollection secondTriangle = new Point3dCollection();
						secondTriangle.Add(secondPart[ResourceConstants.ReadInt32(131308)]);
						secondTriangle.Add(secondPart[ResourceConstants.ReadInt32(131312)]);
						secondTriangle.Add(secondPart[ResourceConstants.ReadInt32(131316)]);
						depth = MeanElevationAboveBelowCalculator.Call(secondTriangle, parameters.threshold, byReference);
						area = PointCollectionAreaCalculator.Call(secondTriangle);
						floorArea2d += area;
						volume = depth * area;
						floorArea3d += volume;
					}
					else
					{
						double area = PointCollectionAreaCalculator.Call(secondPart);
						floorArea2d += area;
						double depth = MeanElevationAboveBelowCalculator.Call(secondPart, parameters.threshold, byReference);
						floorArea3d += area * depth;
					}
				}
			}
			// The tuple order here, 3d before 2d with ceil before floor, differs from the order in
			// which the accumulators were declared.
			return (ceilArea3d: ceilArea3d, floorArea3d: floorArea3d, ceilArea2d: ceilArea2d, floorArea2d: floorArea2d);
		}
	}
}
