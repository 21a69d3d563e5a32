/*
 * Resamples a regular grid of raster elevation points to a coarser cell size and draws the result
 * into the CAD drawing, with helpers for grid indexing, pixel overlap tests and FreeImage float
 * statistics. importDEM drives the main path through ResamplePointsWithFormula, which sorts the
 * input and numbers its rows and columns, slices it into a 2D list and lays out output cell
 * centres. It then picks the input point nearest each centre, grows rings of overlapping input
 * pixels around that point, and sets each output Z by inverse-distance weighting. Output points,
 * nearest points and bounding groups are separate lists in the same row-major order, matched only
 * by index, so their counts must agree. The input TiffPoint list is sorted in place and its grid
 * indices are overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Algorithm;
using CYLAVIO.Models.Raster;
using System.Data;
using CYLAVIO.Models.Topography;
using BitMiracle.LibTiff.Classic;
using Position = CYLAVIO.Models.Raster.Position;
using CYLAVIO.Helpers.ResampleMethods_;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Import_VMs;
using NetTopologySuite.Geometries;
using CYLAVIO.Views.Import_Views;
using CYLAVIO.Wizards.Wizard_Views;
using FreeImageAPI;
using CYLAVIO.Helpers.Triangulation_;
using Singletons;

namespace CYLAVIO.Helpers
{
    public static partial class ResamplingHelper
    {
        /// <summary>
        /// Scans every pixel of a single-channel float image for its value range, preferring the
        /// range of values strictly between 0 and 3000. For example, values {-5, 10, 5000} give a
        /// running range of (-5, 5000), but the filtered list holds only 10, so (10, 10) is
        /// returned.
        /// </summary>
        public static unsafe (float minIntensity, float maxIntensity) GetMinMaxIntensity(FIBITMAP image)
        {
            float minIntensity = float.MaxValue;
            float maxIntensity = float.MinValue;

            var xyza = new List<float>();

            if (FreeImage.GetImageType(image) == FREE_IMAGE_TYPE.FIT_FLOAT)
            {
                uint w = FreeImage.GetWidth(image);
                uint h = FreeImage.GetHeight(image);
                // Rows are reached by adding y times the pitch in bytes to scanline 0 and then
                // reading floats, because a row may be padded beyond width times four bytes.
                nint scan0 = FreeImage.GetScanLine(image, 0);
                int stride = (int)FreeImage.GetPitch(image);

                for (uint y = 0; y < h; y += 1)
                {
                    float* pixel = (float*)((byte*)scan0 + y * stride);
                    for (uint x = 0; x < w; x += 1)
                    {
                        float val = pixel[x];
                        if (!float.IsNaN(val))
                        {
                            // This filter only decides which values feed the preferred range;
                            // values outside it still update the running min and max used as the
                            // fallback.
                            if (val < 3000 && val > 0)
                            {
                                xyza.Add(val);
                            }
                            if (val < minIntensity)
                            {
                                minIntensity = val;
                            }
                            if (val > maxIntensity)
                            {
                                maxIntensity = val;
                            }
                        }
                    }
                }
            }

            // If no pixel passed the filter, including images that are not FIT_FLOAT, the running
            // values are kept.
            if (xyza.Count > 0)
            {
                minIntensity = xyza.Min();
                maxIntensity = xyza.Max();
            }

            return (minIntensity, maxIntensity);
        }

        /// <summary>
        /// Returns new points whose Z comes from inverse-distance weighting over the input pixels
        /// that overlap each output cell. rows and cols must describe the input grid, and points
        /// must be non-empty because points[0] anchors the output grid.
        /// </summary>
        public static List<TiffPoint> ResamplePointsWithFormula(List<TiffPoint> points, double pixelSizeX, double pixelSizeY, int rows, int cols, double resSizeX, double resSizeY, double noDataValue, double inputNoDataValue)
        {
            resSizeX = Math.Round(resSizeX, 6);
            resSizeY = Math.Round(resSizeY, 6);

            points = AssignGridCoordinates(points);
            List<List<TiffPoint>> pointsArray = Get2DList(points, rows, cols);

            int nearestPointSkipX = (int)Math.Ceiling((resSizeX / 2) / pixelSizeX);
            int nearestPointSkipY = (int)Math.Ceiling((resSizeY / 2) / pixelSizeY);

            // Reduces to resSizeX/2 - pixelSizeX/2, so the first output centre sits at the middle
            // of the first block of input pixels. For example, pixel 1 and cell 4 give an offset
            // of 1.5 from the first input centre.
            double resRealX = resSizeX - (pixelSizeX / 2) - (resSizeX / 2);
            double resRealY = resSizeY - (pixelSizeY / 2) - (resSizeY / 2);

            double startX = points[0].X + resRealX;
            double startY = points[0].Y - resRealY;

            // Math.Round uses banker's rounding, so 2.5 cells become 2 and 2.75 become 3.
            // ResamplePoints floors instead, so the two methods can return a different number of
            // columns for the same input.
            int resCols = (int)Math.Round((pixelSizeX * cols) / (resSizeX));
            int resRows = (int)Math.Round((pixelSizeY * rows) / (resSizeY));

            List<TiffPoint> resPoints = GenerateTiffPointsGrid(startX, startY, resSizeX, resSizeY, resRows, resCols);
            List<TiffPoint> nearestPoints = GetNearestPoints(pointsArray, pixelSizeX, pixelSizeY, resSizeX, resSizeY, resCols, resRows);

            // Each group always starts with its nearest point, so CalculateIDWElevation never
            // receives an empty group from here.
            List<List<TiffPoint>> boundingGroups = getBoundingGroups(nearestPoints, resPoints, pixelSizeX, pixelSizeY, resSizeX, resSizeY, pointsArray);

            resPoints.AssignIDWElevations(boundingGroups, noDataValue, inputNoDataValue);

            return resPoints;
        }

        /// <summary>
        /// Resamples by nearest neighbour: each output cell copies the Z of the input point found
        /// at its centre offset, with no weighting. Only whole output cells are produced, because
        /// the count is floored.
        /// </summary>
        public static List<TiffPoint> ResamplePoints(List<TiffPoint> points, double pixelSizeX, double pixelSizeY, int rows, int cols, double resSizeX, double resSizeY)
        {
            resSizeX = Math.Round(resSizeX, 6);
            resSizeY = Math.Round(resSizeY, 6);

            points = AssignGridCoordinates(points);
            List<List<TiffPoint>> pointsArray = Get2DList(points, rows, cols);

            int nearestPointSkipX = (int)Math.Ceiling((resSizeX / 2) / pixelSizeX);
            int nearestPointSkipY = (int)Math.Ceiling((resSizeY / 2) / pixelSizeY);

            double resRealX = resSizeX - (pixelSizeX / 2) - (resSizeX / 2);
            double resRealY = resSizeY - (pixelSizeY / 2) - (resSizeY / 2);

            double startX = points[0].X + resRealX;
            double startY = points[0].Y - resRealY;

            int resCols = (int)Math.Floor((pixelSizeX * cols) / (resSizeX));
            int resRows = (int)Math.Floor((pixelSizeY * rows) / (resSizeY));

            List<TiffPoint> resPoints = GenerateTiffPointsGrid(startX, startY, resSizeX, resSizeY, resRows, resCols);
            List<TiffPoint> nearestPoints = GetNearestPoints(pointsArray, pixelSizeX, pixelSizeY, resSizeX, resSizeY, resCols, resRows);

            // Relies on GetNearestPoints returning exactly resRows * resCols points in the same
            // row-major order as GenerateTiffPointsGrid.
            for (var i = 0; i < resPoints.Count; i += 1)
            {
                resPoints[i].SetZ(nearestPoints[i].Z);
            }

            return resPoints;
        }

        /// <summary>
        /// Walks cell centres as offsets from the grid origin rather than as world coordinates, and
        /// turns each offset into an array index by floor division. With pixel 1 and cell 4, the
        /// centres 2, 6 and 10 pick columns 2, 6 and 10.
        /// </summary>
        public static List<TiffPoint> GetNearestPoints(List<List<TiffPoint>> pointsArray, double pixelSizeX, double pixelSizeY, double resSizeX, double resSizeY, int resCols, int resRows)
        {
           var res = new List<TiffPoint>();

           double currX = resSizeX / 2;
           double currY = resSizeY / 2;
           for(var y = 0; y < resRows; y++)
           {
                int currYIndex = Math.Min((int)Math.Floor(currY / pixelSizeY), pointsArray.Count - 1);
                for(var x = 0; x < resCols; x++)
                {
                    int currXIndex = Math.Min((int)Math.Floor(currX / pixelSizeX), pointsArray[currYIndex].Count - 1);

                    // The result is in the same row-major order as ResamplePoints(startX, ...), so
                    // the two lists pair up by index. The index is held to the last row or column
                    // when a partial last cell is rounded up.
                    res.Add(pointsArray[currYIndex][currXIndex]);

                    currX += resSizeX;
                }

                currY += resSizeY;
                currX = resSizeX / 2;
           }

           return res;
        }

        /// <summary>
        /// Pairs output points with groups by index, so boundingGroups must hold at least as many
        /// entries as resPoints.
        /// </summary>
        public static void AssignIDWElevations(this List<TiffPoint> resPoints, List<List<TiffPoint>> boundingGroups, double noDataValue, double inputNoDataValue)
        {
            for (var i = 0; i < resPoints.Count; i += 1)
            {
                var calcValue = CalculateIDWElevation(resPoints[i], boundingGroups[i], noDataValue, inputNoDataValue);
                resPoints[i].SetZ(calcValue);
            }
        }

        /// <summary>
        /// Weights each group point by the inverse of its planar distance to rP. For example, Z 10
        /// at distance 1 and Z 20 at distance 3 give weights 1 and 1/3 and a result of (10 + 6.667)
        /// / 1.333 = 12.5.
        /// </summary>
        public static double CalculateIDWElevation(TiffPoint rP, List<TiffPoint> group, double noDataValue, double inputNoDataValue)
        {
            double res = 0d;
            double weight = 0d;

            foreach (TiffPoint gP in group)
            {
                // A single no-data input anywhere in the group makes the whole output cell
                // no-data, rather than being left out of the average.
                if(gP.Z == inputNoDataValue)
                {
                    return noDataValue;
                }

                var dist = gP.DistanceTo(rP);

                // Clamping a zero distance keeps the division finite while giving a coincident
                // point a weight so large that it effectively sets the result.
                if (dist == 0)
                    dist = 0.0000000001;

                double distW = 1 / dist;

                res += distW * gP.Z;
                weight += distW;
            }
            res = res / weight;

            // An average of exactly 0 is also reported as no-data, so a real elevation of zero
            // cannot survive this step.
            if(res == 0)
                res = noDataValue;

            return res;
        }

        /// <summary>
        /// Builds one overlap group per output cell, pairing nearestPoints[i] with resPoints[i],
        /// and writes a running percentage to the console after each cell.
        /// </summary>
        public static List<List<TiffPoint>> getBoundingGroups(List<TiffPoint> nearestPoints, List<TiffPoint> resPoints, double nPSizeX, double nPSizeY, double reqPSizeX, double reqPSizeY, List<List<TiffPoint>> pointsArray)
        {
            var res = new List<List<TiffPoint>>();

            double increment = 100d / nearestPoints.Count;
            double counter = 0;
            for(var i = 0; i < nearestPoints.Count; i++)
            {
                TiffPoint nP = nearestPoints[i];
                TiffPoint rP = resPoints[i];

                var group = getBoundingPoints(nP, rP, nPSizeX, nPSizeY, reqPSizeX, reqPSizeY, pointsArray);
                res.Add(group);

                counter += increment;
                Console.WriteLine(counter.ToString() + "%");
            }

            return res;
        }

        /// <summary>
        /// Collects nP and then scans square rings of growing radius around nP's grid position,
        /// keeping ring pixels that overlap the output cell rP. Expansion stops at the first ring
        /// that adds nothing, so pixels beyond a ring with no overlap are never reached. The loop
        /// has no other exit.
        /// </summary>
        public static List<TiffPoint> getBoundingPoints(TiffPoint nP, TiffPoint rP, double nPSizeX, double nPSizeY, double reqPSizeX, double reqPSizeY, List<List<TiffPoint>> pointsArray)
        {
            var res = new List<TiffPoint>();
            var startIndex = 1;
            var reverseCheck = true;

            res.Add(nP);

            do
            {
                List<TiffPoint> currList = new List<TiffPoint>();
                int dims = (startIndex * 2) + 1;
                // XGrid is used as the row index (first dimension of pointsArray) and YGrid as the
                // column index, matching how AssignGridCoordinates numbers them.
                int startX = nP.YGrid - startIndex;
                int startY = nP.XGrid - startIndex;
                int realY = startY;

                for(int i = 0; i < dims; i += 1)
                {
                    int realX = startX;
                    for(int ii = 0; ii < dims; ii += 1)
                    {
                        if (realY >= 0 && realY < pointsArray.Count && realX >= 0 && realX < pointsArray[realY].Count)
                        {
                            // Keeps only cells on the border of the (2k+1) by (2k+1) square, so
                            // each ring is visited once. For k = 1, that is the 8 cells around the
                            // centre.
                            if (Math.Abs(realY - nP.XGrid) == startIndex || Math.Abs(realX - nP.YGrid) == startIndex)
                            {
                                // The arguments put the output cell in the first position with the
                                // requested size, and the input pixel in the second position with
                                // the input pixel size.
                                if (rP.IsInsidePixel(pointsArray[realY][realX], reqPSizeX, reqPSizeY, nPSizeX, nPSizeY))
                                {
                                    currList.Add(pointsArray[realY][realX]);
                                }
                            }
                        }

                        realX += 1;
                    }
                    realY += 1;
                }

                // Rings that fall entirely outside the array also yield an empty list, which ends
                // the search at the grid edges.
                if (currList.Count == 0)
                {
                    return res;
                }

                foreach(var p in currList)
                {
                    res.Add(p);
                }

                startIndex += 1;
            } while (reverseCheck);

            return res;
        }

        /// <summary>
        /// True when any corner of the p2 pixel lies strictly inside the p1 cell; only the four
        /// corners of p2 are tested. Bounds are rounded to 6 decimals so that floating-point noise
        /// does not flip edge cases.
        /// </summary>
        public static bool IsInsidePixel(this TiffPoint p1, TiffPoint p2, double SizeX1, double SizeY1, double SizeX2, double SizeY2)
        {
            double xMin = Math.Round(p1.X - (SizeX1 / 2), 6);
            double yMin = Math.Round(p1.Y - (SizeY1 / 2), 6);
            double xMax = Math.Round(p1.X + (SizeX1/2), 6);
            double yMax = Math.Round(p1.Y + (SizeY1 / 2), 6);

            List<TiffPoint> pointCorners = GetPixelCorners(p2, SizeX2, SizeY2);
            foreach (TiffPoint corner in pointCorners)
            {
                var cornerX = Math.Round(corner.X, 6);
                var cornerY = Math.Round(corner.Y, 6);
                // Strict comparisons exclude pixels that only touch the cell edge. For a cell
                // spanning 0 to 4, a pixel with corners at 4 and 5 is out, while one with corners
                // at 3 and 4 is in (provided Y also matches).
                if (cornerX > xMin && cornerX < xMax && cornerY > yMin && cornerY < yMax)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the four corners of an axis-aligned pixel centred on p, with Z set to NaN
        /// because only X and Y are used.
        /// </summary>
        public static List<TiffPoint> GetPixelCorners(TiffPoint p, double SizeX, double SizeY)
        {
            var xMin = p.X - (SizeX / 2);
            var yMin = p.Y - (SizeY / 2);
            var xMax = p.X + (SizeX / 2);
            var yMax = p.Y + (SizeY / 2);

            var res = new List<TiffPoint>();

            res.Add(new TiffPoint(xMin, yMin, double.NaN));
            res.Add(new TiffPoint(xMax, yMax, double.NaN));
            res.Add(new TiffPoint(xMax, yMin, double.NaN));
            res.Add(new TiffPoint(xMin, yMax, double.NaN));

            return res;
        }

        /// <summary>
        /// Slices a sorted flat list into rows of equal length, reading points strictly in order.
        /// The points must already be in AssignGridCoordinates order, and a list shorter than the
        /// chosen size throws.
        /// </summary>
        public static List<List<TiffPoint>> Get2DList(List<TiffPoint> points, int rows, int cols)
        {
            var res = new List<List<TiffPoint>>();
            var counterX = 0;
            var counterY = 0;
            // When the list holds at least (rows + 1) * (cols + 1) points, one extra row and
            // column are taken. With rows 2 and cols 3, 12 or more points give a 3 by 4 array;
            // otherwise the array is 2 by 3.
            if (((rows + 1) * (cols + 1)) <= points.Count)
            {
                counterX = 1;
                counterY = 1;
            }
            int currCounter = 0;
            for (var y = 0; y < rows + counterX; y += 1)
            {
                List<TiffPoint> list = new List<TiffPoint>();
                for(var x = 0; x < cols + counterY; x += 1)
                {
                    list.Add(points[currCounter]);
                    currCounter += 1;
                }

                res.Add(list);
            }

            return res;
        }

        /// <summary>
        /// Rebuilds a complete rectangular grid from scattered points, with rows running from the
        /// lowest Y upward and missing positions filled with no-data points.
        /// </summary>
        public static List<List<TiffPoint>> Get2DList(List<TiffPoint> points, double noDataValue)
        {
            if (points == null || !points.Any())
                return new List<List<TiffPoint>>();

            // Extract unique X and Y values
            double minX = points.Min(p => p.X);
            double maxX = points.Max(p => p.X);
            double minY = points.Min(p => p.Y);
            double maxY = points.Max(p => p.Y);

            var xs = points.Select(p => p.X).Distinct().OrderBy(x => x).ToList();
            var ys = points.Select(p => p.Y).Distinct().OrderBy(y => y).ToList();

            // Assume grid is regular: compute X and Y step sizes
            double xStep = xs.Count > 1 ? Math.Abs(xs[1] - xs[0]) : double.PositiveInfinity;
            double yStep = ys.Count > 1 ? Math.Abs(ys[1] - ys[0]) : double.PositiveInfinity;

            // Duplicate (X, Y) pairs make ToDictionary throw, and lookups need exact double
            // equality with the stepped coordinates.
            var pointLookup = points.ToDictionary(p => (p.X, p.Y), p => p);

            var grid = new List<List<TiffPoint>>();

            double currentY = minY;
            // With a single distinct value, the step is infinity, so one row or column is produced
            // and the next step passes the maximum and ends the loop.
            while (currentY <= maxY)
            {
                var row = new List<TiffPoint>();
                double currentX = minX;
                while (currentX <= maxX)
                {
                    if (pointLookup.TryGetValue((currentX, currentY), out var p))
                    {
                        row.Add(p);
                    }
                    else
                    {
                        // Create dummy point with noDataValue
                        row.Add(new TiffPoint(currentX, currentY, noDataValue));
                    }
                    currentX += xStep;
                }

                grid.Add(row);
                currentY += yStep;
            }

            return grid;
        }
        /// <summary>
        /// Returns the first point at the minimum planar distance, so ties go to the earliest
        /// point; an empty list makes Min throw.
        /// </summary>
        public static TiffPoint GetNearestPoint(this TiffPoint p, List<TiffPoint> points)
        {
            var distances = new List<double>();
            foreach (var point in points)
            {
                distances.Add(p.DistanceTo(point));
            }
            var minIndex = distances.IndexOf(distances.Min());

            return points[minIndex];
        }

        /// <summary>
        /// Planar Euclidean distance; Z is ignored.
        /// </summary>
        public static double DistanceTo(this TiffPoint p1, TiffPoint p2)
        {
            double distX = p1.X - p2.X;
            double distY = p1.Y - p2.Y;
            return Math.Sqrt((distX * distX) + (distY * distY));
        }

        /// <summary>
        /// Tests p against the bounding box of the points' centres, widened by half a pixel on each
        /// side with inclusive edges; an empty list throws.
        /// </summary>
        public static bool IsInsideGroup(this TiffPoint p, List<TiffPoint> points, double sizeX, double sizeY)
        {
            var maxX = points.Max(p => p.X) + (sizeX / 2);
            var minX = points.Min(p => p.X) - (sizeX / 2);
            var maxY = points.Max(p => p.Y) + (sizeY / 2);
            var minY = points.Min(p => p.Y) - (sizeY / 2);

            if (p.X >= minX && p.X <= maxX && p.Y >= minY && p.Y <= maxY)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Splits a row-major list into groupRows * groupCols lists, filling each with runs of up
        /// to resCols points over resRows rows. The metre counter persists across all loops and
        /// periodically skips a run of resCols points instead of filling it.
        /// </summary>
        public static List<List<TiffPoint>> getSubGroups(List<TiffPoint> points, int rows, int cols, int resRows, int resCols, double SizeX, double SizeY, double resSizeX, double resSizeY)
        {
            var res = new List<List<TiffPoint>>();
            var scaleFactor = (double)rows / resRows;
            int groupRows = (int)Math.Ceiling(scaleFactor);
            scaleFactor = (double)cols / resCols;
            int groupCols = (int)Math.Ceiling(scaleFactor);
            int currCounter = 0;
            int rowIndex = 0;
            int colIndex = 0;
            double currSizeX = SizeX * resSizeX;
            var resMetreCount = 0d;
            var checkFirstIncrement = true;
            for (var i = 0; i < groupRows; i++)
            {
                List<List<TiffPoint>> currArray = Helpers.ResamplingHelper.GetEmptyGroupLists(groupCols);
                for (var ii = 0; ii < resRows; ii++)
                {
                    for (var iii = 0; iii < groupCols; iii++)
                    {
                        // With SizeX 1, resSizeX 4 and resCols 2, the counter reaches 4 on the
                        // second step, which is skipped and doubles the threshold to 8. After
                        // that, every fourth step is skipped.
                        resMetreCount += SizeX * resCols;
                        if (resMetreCount >= currSizeX)
                        {
                            resMetreCount = 0;
                            currCounter += resCols;
                            if (checkFirstIncrement)
                            {
                                currSizeX *= 2;
                                checkFirstIncrement = false;
                            }
                            continue;
                        }
                        // Points are taken only while the row and column limits hold. A skipped
                        // run advances currCounter but not colIndex.
                        for (var iv = 0; iv < resCols; iv++)
                        {
                            if (colIndex < cols && rowIndex < rows)
                            {
                                currArray[iii].Add(points[currCounter]);
                                currCounter += 1;
                                colIndex += 1;
                            }
                        }
                    }
                    rowIndex += 1;
                    colIndex = 0;
                }
                res.AddGroupList(currArray);
            }

            return res;
        }

        public static List<List<TiffPoint>> GetEmptyGroupLists(int n)
        {
            List<List<TiffPoint>> res = new List<List<TiffPoint>>();
            for (int i = 0; i < n; i++)
            {
                res.Add(new List<TiffPoint>());
            }

            return res;
        }

        /// <summary>
        /// Appends each inner list by reference, so later edits to those lists show up in res.
        /// </summary>
        public static void AddGroupList(this List<List<TiffPoint>> res, List<List<TiffPoint>> lists)
        {
            foreach (var list in lists)
            {
                res.Add(list);
            }
        }

        /// <summary>
        /// Sorts the caller's list in place, top row first (Y descending) and left to right within
        /// a row, then numbers it. XGrid counts rows and YGrid counts position within the row. For
        /// example, (0,1), (1,1), (0,0) get (0,0), (0,1), (1,0). The list must be non-empty.
        /// </summary>
        public static List<TiffPoint> AssignGridCoordinates(List<TiffPoint> points)
        {
            points.Sort((a, b) =>
            {
                int YComp = (b.Y.CompareTo(a.Y));
                int XComp = YComp == 0 ? a.X.CompareTo(b.X) : YComp;
                return XComp;
            });
            var X = 0;
            var Y = 0;
            var Ycheck = points[0].Y;
            foreach (var p in points)
            {
                // A new row starts on any exact change in Y, so rows whose Y values differ
                // slightly are split apart.
                if (p.Y != Ycheck)
                {
                    Y = 0;
                    X += 1;
                    Ycheck = p.Y;
                }
                p.SetXGrid(X);
                p.SetYGrid(Y);
                Y += 1;
            }

            return points;
        }

        /// <summary>
        /// Builds a rows by cols grid going right and downward from (startX, startY), with random
        /// integer Z values from 1 to 99.
        /// </summary>
        public static List<TiffPoint> GenerateTestingData(double startX, double startY, double spacing, int rows, int cols)
        {
            var res = new List<TiffPoint>();
            Random rnd = new Random();
            for (var y = 0; y < rows; y += 1)
            {
                for (var x = 0; x < cols; x += 1)
                {
                    double currX = startX + x * spacing;
                    double currY = startY - y * spacing;
                    double randZ = rnd.Next(1, 100);
                    TiffPoint p = new TiffPoint(currX, currY, randZ);
                    res.Add(p);
                }
            }

            return res;
        }

        /// <summary>
        /// Lays out output cell centres in the same top-down, row-major order that GetNearestPoints
        /// produces, with every Z starting at 0.
        /// </summary>
        public static List<TiffPoint> GenerateTiffPointsGrid(double startX, double startY, double spacingX, double spacingY, int rows, int cols)
        {
            var res = new List<TiffPoint>();
            Random rnd = new Random();
            for (var y = 0; y < rows; y += 1)
            {
                for (var x = 0; x < cols; x += 1)
                {
                    double currX = startX + x * spacingX;
                    double currY = startY - y * spacingY;
                    TiffPoint p = new TiffPoint(currX, currY, 0);
                    res.Add(p);
                }
            }

            return res;
        }
        /// <summary>
        /// Resamples the view model's points and adds them to the current drawing, optionally as
        /// coloured 3D points with a legend and optionally as a triangulated mesh.
        /// </summary>
        public static void importDEM(ImportDEM_VM vm)
        {
            double pixelSizeX = vm.InputPixelSizeX;
            double pixelSizeY = vm.InputPixelSizeY;
            double tiffStart = vm.minTiffZ;
            double tiffEnd = vm.maxTiffZ;
            // The min and max Z fields are used as the output cell width and height; auto-detect
            // forces square cells by reusing the width.
            if (vm.AutoDetectTiff)
            {
                tiffEnd = tiffStart;
            }
            List<TiffPoint> points = vm.TiffPoints;
            // -9999 marks cells that are no-data or averaged to zero, and the next step removes
            // them.
            List<TiffPoint> resPoints = ResamplingHelper.ResamplePointsWithFormula(points, pixelSizeX, pixelSizeY, vm.rows, vm.cols, tiffStart, tiffEnd, -9999d, vm.InputNoDataValue);

            var finalNoDataValueCount = resPoints.RemoveAll(p => p.Z == -9999d);

            Database db = DatabaseExtensions.GetDatabase();
            string pointsLayer = db.AddLayer(Layers.LYR_GEOTIFF_POINT, true, false);
            db.AddLayer(Layers.LYR_GEOTIFF_LEGEND, true, (short)7);
            if (vm.ColourPoints)
            {
                var (extents, legend) = resPoints.AddPoints3DWithElevationValuesAndLegend(Layers.LYR_GEOTIFF_POINT, true, 0);

                // Grows the extents by 0.5 before the legend is placed at their lower-left corner,
                // offset by (0, 0.13, 1).
                extents.Expand(0.5);
                var centreOfTextBlock = extents.MinPoint.Add(new Vector3d(0, 0.13, 1));
                TerrainCadExporter.DrawElevationLegend(centreOfTextBlock, legend, Layers.LYR_GEOTIFF_LEGEND);
            }

            if (vm.UseTriangulation)
            {
                var layerName = Layers.TinLayer;
                var layerDelimiter = ":";
                db.AddLayer(layerName, true, (short)7);
                var triType = 0;
                var differentiateLayers = false;

                // Only the kept points are triangulated, so the mesh skips removed no-data cells.
                var coords = new List<Coordinate>();
                foreach (var p in resPoints)
                {
                    coords.Add(new CoordinateZ(p.X, p.Y, p.Z));
                }
                var tris = coords.Triangulate();
                var minZ = tris.GetMinElevation();
                var maxZ = tris.GetMaxElevation();

                XdataApps.xDataTinApp.AddRegAppDefinition();
                var res = new ResultBuffer();
                res.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp));
                // Stores the delimiter, the mesh's min and max elevation and the triangulation
                // type as one ';'-separated string under the registered application.
                res.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, $"{layerDelimiter};{minZ};{maxZ};{triType}"));
                var ids = tris.CreateTriMesh(Layers.TinLayer, res, differentiateLayers, triType);
            }
        }
    }
}
