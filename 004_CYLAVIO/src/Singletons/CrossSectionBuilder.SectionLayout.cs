/*
 * Draws a list of cross sections into the drawing with one profile style, moving the insertion
 * point after each so they form a row, a column or a roughly square grid. Spacing is set once from
 * the first drawn section's extents plus the largest horizontal and scaled vertical sizes of all
 * sections. A progress window tracks the loop, lets the user cancel, and is disposed in the
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO;
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
	internal partial class CrossSectionBuilder
	{
		public static void BuildProfile(List<XSection> xsections, Point3d basePoint, PlotDirection direction, double plotVert, double plotHrz, bool doHatch, string style)
		{
			string caption = Captions.Selecting;
			int total = Convert.ToInt32(xsections.Count);
			int cnt = 0;
			if (total == 0) Announce(NRStrings.NothingToPlot);
			else
			{
				var progress = ProgressWindowService.ShowWindow();
				try
				{
					progress.UpdateMessage(caption);
					int limit = total;
					// The grid width is the rounded square root of the count; 10 sections give 3
					// per row, and 1 or 2 sections give 1, so each starts a new row.
					int fracLimit = Convert.ToInt32(Math.Sqrt(Convert.ToDouble(limit)));

					double maxHC = xsections.Max(xs => xs.CL_HORIZONTAL_CALC ?? 0);
					// Missing calculated values count as zero, and the vertical size is scaled by
					// plotVert to match the drawn units.
					double maxVD = xsections.Max(xs => xs.VERTICAL_DIFF_CALC ?? 0) * plotVert;

					var origin = new Point3d(basePoint.X, basePoint.Y, 0.0);
					double hGap = 50.0, vGap = 50.0;

					var plotStyles = ProfileStyle.ReadFromDataTable(CADFileDIRECTORIES.DCPP_ProfileStyle());
					var lyrstyle = plotStyles.FirstOrDefault(o => o.Key == Styles.ExpProfileXSections);
					lyrstyle.AssignProfileStyle("Model");
					int index = 0, row = 0, xCount = 0;
					double hStep = 0, vStep = 0;
					foreach (var xsec in xsections)
					{
						if (progress.IsCanceled)
						{
							progress.CloseWindow();
							Announce("Operation cancelled by user.");
							return;
						}

						xsec.ApplyXSProfile(lyrstyle);
						ObjectId plotLine = DrawProfile(xsec, basePoint, style, xsec.Datum);
						Extents3d extents = plotLine.GetEntity().GeometricExtents;
						if (direction == PlotDirection.Horizontally)
						{
							if (index == 0)
							{
								Vector3d toMin = basePoint - extents.MinPoint;
								// The offset from the base point to the first section's left edge,
								// plus the widest section and a 50-unit gap, keeps later sections
								// from overlapping.
								hStep = toMin.X + maxHC + hGap;
							}
							basePoint = basePoint + new Vector3d(hStep, 0.0, 0.0);
						}
						else if (direction == PlotDirection.Vertically)
						{
							if (index == 0)
							{
								Vector3d toMin = basePoint - extents.MinPoint;
								// The step is negative, so sections stack downward.
								vStep = -toMin.Y - maxVD - vGap;
							}
							basePoint = basePoint + new Vector3d(0.0, vStep, 0.0);
						}
						else if (direction == PlotDirection.HorizontallyVertically)
						{
							if (index == 0)
							{
								Vector3d toMin = basePoint - extents.MinPoint;
								hStep = toMin.X + maxHC + hGap;
								vStep = -toMin.Y - maxVD - vGap;
							}
							// Once xCount reaches fracLimit - 1, it wraps to column zero of the
							// next row down. Each step adds another 50 units.
							if (xCount < fracLimit - 1) { xCount += 1; basePoint = origin + new Vector3d((hStep + 50) * xCount, (-vStep + 50) * -row, 0.0); }
							else { xCount = 0; row += 1; basePoint = origin + new Vector3d((hStep + 50) * xCount, (-vStep + 50) * -row, 0.0); }
						}
						index += 1;
						cnt += 1;
						var percentage1 = (double)cnt / (double)total * 100.0;
						progress.UpdateProgress((int)percentage1);
					}
					progress.CloseWindow();
				}
				finally
				{
					if (progress != null) progress.Dispose();
				}
			}
		}
	}
}
