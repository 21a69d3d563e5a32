/*
 * Fits polynomial curves of degree one to four through a list of points by least squares on X and
 * Y, ignoring Z, and returns each curve as a 2D Polyline spanning the points' X range. The linear
 * fit uses deviations from the means. The quadratic, cubic and quartic fits build normal equations
 * from power sums of X and solve them with one shared Gauss-Jordan routine. Those three first
 * shift X by its mean and scale it by its range. The quadratic converts its coefficients back to
 * raw X, while the cubic and quartic keep normalized coefficients and normalize each sampled X
 * before evaluating it. Every polyline builder prints its coefficients to the active document's
 * editor, so a document must be open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using System.Windows.Controls;

namespace CYLAVIO.Helpers
{
    public static class BestFitLineHelper
    {
        /// <summary>
        /// 3D 점들의 리스트에 대한 Best fit line 계산
        /// </summary>
        public static Polyline CalculateBestFitLine(List<Point3d> points)
        {
            Polyline bestFitLine = new Polyline();

            // 최소 최대 X 값을 구하기 위한 초기화
            Extents3d extents = new Extents3d();

            // 최적 차선 계산 (최소제곱법)
            double sumX = 0.0;
            double sumY = 0.0;

            // One pass collects both the coordinate sums for the means and the bounding extents,
            // whose X span later sets where the segment starts and ends.
            foreach (Point3d point in points)
            {
                sumX += point.X;
                sumY += point.Y;

                extents.AddPoint(point);
            }

            sumX /= points.Count;
            sumY /= points.Count;

            // Slope is the covariance of X and Y over the variance of X. For points (0,1), (1,3)
            // and (2,5), the means are 1 and 3, sumDiffXY is 4 and sumDiffXX is 2, so m is 2.
            double sumDiffXY = 0.0;
            double sumDiffXX = 0.0;
            foreach (Point3d point in points)
            {
                sumDiffXY += (point.X - sumX) * (point.Y - sumY);
                sumDiffXX += (point.X - sumX) * (point.X - sumX);
            }

            // 기울기와 절편 계산
            double m = sumDiffXY / sumDiffXX;
            // The intercept makes the line pass through the centroid; in the example above b = 3 -
            // 2·1 = 1, so the segment runs from (0,1) to (2,5).
            double b = sumY - m * sumX;

            // 기울기와 절편을 이용하여 대표 선분의 시작점과 끝점 계산
            double minX = extents.MinPoint.X;
            double maxX = extents.MaxPoint.X;
            double startY = m * minX + b;
            double endY = m * maxX + b;


            // 대표 선분 생성
            bestFitLine = new Polyline();
            // Only two vertices are added, at the smallest and largest input X, so the result is a
            // straight segment exactly covering the data; input Z is dropped.
            bestFitLine.AddVertexAt(0, new Point2d(minX, startY), 0, 0, 0);
            bestFitLine.AddVertexAt(1, new Point2d(maxX, endY), 0, 0, 0);

            // Prints slope and intercept to the command line of the current document.
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ed.WriteMessage("m {0} b {1}", m, b);

            return bestFitLine;
        }


        /// <summary>
        /// Samples numOfPoints evenly spaced X values from the smallest to the largest input X,
        /// both ends included, and evaluates the raw-X quadratic from FitQuadratic at each. For X
        /// from 0 to 8 with 5 points, the step is 2 and vertices fall at 0, 2, 4, 6 and 8.
        /// </summary>
        public static Polyline GetBestFitQuadraticPolyline(List<Point3d> points, int numOfPoints)
        {
            Polyline polyline = new Polyline();

            var (a, b, c) = FitQuadratic(points);

            // 최소 최대 X 값을 구하기 위한 초기화
            Extents3d extents = new Extents3d();

            foreach (Point3d point in points)
                extents.AddPoint(point);

            double minX = extents.MinPoint.X;
            double maxX = extents.MaxPoint.X;
            double stepX = (maxX - minX) / (numOfPoints - 1);
            double curX = minX;

            for (int i = 0; i < numOfPoints; i += 1)
            {
                double y = a * curX * curX + b * curX + c;
                polyline.AddVertexAt(i, new Point2d(curX, y), 0, 0, 0);

                // X advances by repeated addition, so the last vertex may differ from maxX by
                // accumulated rounding.
                curX += stepX;
            }

            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ed.WriteMessage("Quadratic Fitting (y = a * xx + b * x + c) {0} {1} {2}", a, b, c);

            return polyline;
        }

        public static (double eqA, double eqB, double eqC) FitQuadratic(List<Point3d> points)
        {
            double avgX = points.Average(p => p.X);
            double rangeX = points.Max(p => p.X) - points.Min(p => p.X);

            // Centering on the mean and dividing by the range maps X into a span of width 1 around
            // zero. This keeps the fourth-power sums near unit scale rather than growing with
            // large drawing coordinates. Y is not scaled, so only X needs converting back
            // afterwards.
            var normalized = points.Select(p => ((p.X - avgX) / rangeX, p.Y)).ToList();

            // Least squares method
            // We will minimize S = Σ(yi - (a*xi² + b*xi + c))²
            // To do this, we take partial derivatives with respect to a, b, and c and set them to zero.
            // ∂S/∂a = -2Σ[xi²(yi - (a*xi² + b*xi + c))] = 0
            // ∂S/∂b = -2Σ[xi(yi - (a*xi² + b*xi + c))] = 0
            // ∂S/∂c = -2Σ[(yi - (a*xi² + b*xi + c))] = 0
            // This results in the following normal equations:
            // a*Σ(xi⁴) + b*Σ(xi³) + c*Σ(xi²) = Σ(xi²*yi)
            // a*Σ(xi³) + b*Σ(xi²) + c*Σ(xi) = Σ(xi*yi)
            // a*Σ(xi²) + b*Σ(xi) + c*n = Σ(yi)

            double sumX = 0, sumX2 = 0, sumX3 = 0, sumX4 = 0;
            double sumY = 0, sumXY = 0, sumX2Y = 0;

            foreach (var point in normalized)
            {
                double x = point.Item1;
                double y = point.Item2;
                double xx = x * x;

                sumX += x;
                sumX2 += xx;
                sumX3 += xx * x;
                sumX4 += xx * xx;
                sumY += y;
                sumXY += x * y;
                sumX2Y += xx * y;
            }

            // The system is symmetric: entry [i,j] is the sum of x^(4-i-j). The fourth column is
            // left zero because GaussianElimination reads only the first three columns and takes
            // the right-hand side from its second argument.
            double[,] matrix = new double[3, 4];
            matrix[0, 0] = sumX4; matrix[0, 1] = sumX3; matrix[0, 2] = sumX2;
            matrix[1, 0] = sumX3; matrix[1, 1] = sumX2; matrix[1, 2] = sumX;
            matrix[2, 0] = sumX2; matrix[2, 1] = sumX; matrix[2, 2] = points.Count;

            double[] coeff = GaussianElimination(matrix, new[] { sumX2Y, sumXY, sumY });

            // 정규화된 x 에 대한 계수를 원래 x 에 대한 계수로 변환
            double eqA = coeff[0] / (rangeX * rangeX);
            // Substituting u = (x - avgX) / rangeX into A·u² + B·u + C and expanding gives these
            // three terms. Example: avgX 5, rangeX 10 and coefficients 100, 0, 0 give eqA 1, eqB
            // -10 and eqC 25, which is y = (x - 5)².
            double eqB = -2.0 * coeff[0] * avgX / (rangeX * rangeX) + coeff[1] / rangeX;
            double eqC = coeff[0] * avgX * avgX / (rangeX * rangeX) - coeff[1] * avgX / rangeX + coeff[2];

            return (eqA, eqB, eqC);
        }

        /// <summary>
        /// Solves an n×n system by Gauss-Jordan elimination on its own augmented copy, leaving the
        /// caller's arrays unchanged. Only the first n columns of matrix are read, and n is taken
        /// from the length of b.
        /// </summary>
        private static double[] GaussianElimination(double[,] matrix, double[] b)
        {
            int n = b.Length;
            double[] result = new double[n];

            // Column n of the augmented matrix holds the right-hand side and ends up holding the
            // solution.
            double[,] m = new double[n, n + 1];

            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                    m[i, j] = matrix[i, j];
                m[i, n] = b[i];
            }

            // Each row is divided by its own diagonal entry, then that column is cleared from
            // every other row, above and below. After n passes the left block is the identity.
            // Pivots are taken in row order with no row exchanges.
            for (int i = 0; i < n; i++)
            {
                double pivot = m[i, i];
                for (int j = 0; j <= n; j++)
                    m[i, j] = m[i, j] / pivot;

                for (int k = 0; k < n; k++)
                {
                    if (k != i)
                    {
                        // The factor is read before row k is updated, because the inner loop
                        // overwrites m[k, i] with zero.
                        double factor = m[k, i];
                        for (int j = 0; j <= n; j++)
                            m[k, j] = m[k, j] - factor * m[i, j];
                    }
                }
            }

            // Solutions come out in unknown order, which every caller arranges from the highest
            // power down to the constant.
            for (int i = 0; i < n; i++)
                result[i] = m[i, n];

            return result;
        }

        public static Polyline GetBestFitCubicPolyline(List<Point3d> points, int numOfPoints)
        {
            Polyline polyline = new Polyline();

            double avgX = points.Average(p => p.X);
            double rangeX = points.Max(p => p.X) - points.Min(p => p.X);
            // When all points share one X the range would be zero; substituting 1 keeps the
            // division finite, so the points are only centered.
            if (rangeX == 0) rangeX = 1;

            var normalized = points.Select(p => new Point2d((p.X - avgX) / rangeX, p.Y)).ToList();

            // These coefficients apply to normalized X, not raw X.
            var (a, b, c, d) = FitCubic(normalized);

            // Range for plotting
            double minX = points.Min(p => p.X);
            double maxX = points.Max(p => p.X);
            double stepX = (maxX - minX) / (numOfPoints - 1);
            double curX = minX;

            for (int i = 0; i < numOfPoints; i += 1)
            {
                // Each sample X is normalized with the same mean and range used for fitting, so
                // the curve is evaluated where it was fitted while the vertex keeps raw X.
                double normX = (curX - avgX) / rangeX;
                double y = a * Math.Pow(normX, 3) + b * Math.Pow(normX, 2) + c * normX + d;
                polyline.AddVertexAt(i, new Point2d(curX, y), 0, 0, 0);

                curX += stepX;
            }

            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // avgX and rangeX are printed with the coefficients because the coefficients are
            // meaningful on raw X only together with them.
            ed.WriteMessage(string.Format("Cubic Fitting (y = a * x^3 + b * x^2 + c * x + d {0} {1} {2} {3}, avgX : {4}, rangeX : {5}", a, b, c, d, avgX, rangeX));

            return polyline;
        }

        /// <summary>
        /// 3차 최소제곱법 다항식 회귀: Point2d 리스트를 입력받아 y = a·x³ + b·x² + c·x + d의 계수를 반환
        /// </summary>
        public static (double eqA, double eqB, double eqC, double eqD) FitCubic(List<Point2d> points)
        {
            int n = points.Count;

            // Initialize sums
            double sumX = 0, sumX2 = 0, sumX3 = 0, sumX4 = 0, sumX5 = 0, sumX6 = 0;
            double sumY = 0, sumXY = 0, sumX2Y = 0, sumX3Y = 0;

            foreach (var point in points)
            {
                double x = point.X;
                double x2 = x * x;
                double x3 = x2 * x;
                double x4 = x3 * x;
                double x5 = x4 * x;
                double x6 = x5 * x;

                sumX += x;
                sumX2 += x2;
                sumX3 += x3;
                sumX4 += x4;
                sumX5 += x5;
                sumX6 += x6;
                sumY += point.Y;
                sumXY += x * point.Y;
                sumX2Y += x2 * point.Y;
                sumX3Y += x3 * point.Y;
            }

            // Entry [i,j] is the sum of x^(6-i-j), so the bottom-right entry is the point count.
            // The unknowns run from the cubic term down to the constant.
            double[,] matrix = new double[4, 5];

            matrix[0, 0] = sumX6; matrix[0, 1] = sumX5; matrix[0, 2] = sumX4; matrix[0, 3] = sumX3;
            matrix[1, 0] = sumX5; matrix[1, 1] = sumX4; matrix[1, 2] = sumX3; matrix[1, 3] = sumX2;
            matrix[2, 0] = sumX4; matrix[2, 1] = sumX3; matrix[2, 2] = sumX2; matrix[2, 3] = sumX;
            matrix[3, 0] = sumX3; matrix[3, 1] = sumX2; matrix[3, 2] = sumX; matrix[3, 3] = n;

            // Row i of the right-hand side is the sum of x^(3-i)·y, matching the row order of the
            // matrix.
            double[] b = new[] { sumX3Y, sumX2Y, sumXY, sumY };
            double[] result = GaussianElimination(matrix, b);

            return (result[0], result[1], result[2], result[3]);
        }

        /// <summary>
        /// Builds the same cubic normal equations as the Point2d overload, but from the raw X and Y
        /// of 3D points with no normalization, so its coefficients apply to x directly.
        /// </summary>
        public static (double eqA, double eqB, double eqC, double eqD) FitCubic(List<Point3d> points)
        {
            int n = points.Count;

            // a0 : pow(x, 6)의 합
            // a1 : pow(x, 5)의 합
            double a0 = 0, a1 = 0, X = 0, X2 = 0, X3 = 0, X4 = 0;
            double Y = 0, XY = 0, YX2 = 0, YX3 = 0;

            foreach (Point3d point in points)
            {
                double x = point.X;
                double y = point.Y;

                // All ten sums are gathered in one pass over the points; Z is never read.
                X += x;
                X2 += x * x;
                X3 += x * x * x;
                X4 += x * x * x * x;
                a1 += x * x * x * x * x;
                a0 += x * x * x * x * x * x;

                Y += y;
                XY += x * y;
                YX2 += x * x * y;
                YX3 += x * x * x * y;
            }

            double[,] matrix = new double[4, 5];

            // The layout matches the Point2d overload: highest power sums top-left, the point
            // count bottom-right.
            matrix[0, 0] = a0; matrix[0, 1] = a1; matrix[0, 2] = X4; matrix[0, 3] = X3;
            matrix[1, 0] = a1; matrix[1, 1] = X4; matrix[1, 2] = X3; matrix[1, 3] = X2;
            matrix[2, 0] = X4; matrix[2, 1] = X3; matrix[2, 2] = X2; matrix[2, 3] = X;
            matrix[3, 0] = X3; matrix[3, 1] = X2; matrix[3, 2] = X; matrix[3, 3] = n;

            double[] b = new[] { YX3, YX2, XY, Y };
            double[] solution = GaussianElimination(matrix, b);

            return (solution[0], solution[1], solution[2], solution[3]);
        }

        /// <summary>
        /// Mirrors the cubic path with the same normalization and zero-range fallback, then fits
        /// and evaluates a degree-four polynomial in normalized X.
        /// </summary>
        public static Polyline GetBestFitQuarticPolyline(List<Point3d> points, int numOfPoints)
        {
            Polyline polyline = new Polyline();

            double avgX = points.Average(p => p.X);
            double rangeX = points.Max(p => p.X) - points.Min(p => p.X);
            if (rangeX == 0) rangeX = 1;

            var normalized = points.Select(p => new Point2d((p.X - avgX) / rangeX, p.Y)).ToList();

            var (a, b, c, d, e) = FitQuartic(normalized);

            // Range for plotting
            double minX = points.Min(p => p.X);
            double maxX = points.Max(p => p.X);
            double stepX = (maxX - minX) / (numOfPoints - 1);
            double curX = minX;

            for (int i = 0; i < numOfPoints; i += 1)
            {
                double normX = (curX - avgX) / rangeX; // 정규화된 x 값
                double y = a * Math.Pow(normX, 4) + b * Math.Pow(normX, 3) + c * Math.Pow(normX, 2) + d * normX + e;
                polyline.AddVertexAt(i, new Point2d(curX, y), 0, 0, 0);

                curX += stepX;
            }

            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // Logs the five normalized coefficients together with avgX and rangeX, which are
            // needed to evaluate them on raw X.
            ed.WriteMessage(string.Format("Cubic Fitting (y = a * x^4 + b * x^3 + c * x^2 + d * x + e {0} {1} {2} {3} {4}, avgX : {5}, rangeX : {6}", a, b, c, d, e, avgX, rangeX));

            return polyline;
        }

        /// <summary>
        /// Least-squares quartic fit that returns coefficients from the x⁴ term down to the
        /// constant. It uses the point coordinates as given, so callers pass in already normalized
        /// X.
        /// </summary>
        public static (double eqA, double eqB, double eqC, double eqD, double eqE) FitQuartic(List<Point2d> points)
        {
            int n = points.Count;

            // Initialize sums
            double sumX = 0, sumX2 = 0, sumX3 = 0, sumX4 = 0, sumX5 = 0, sumX6 = 0, sumX7 = 0, sumX8 = 0;
            double sumY = 0, sumXY = 0, sumX2Y = 0, sumX3Y = 0, sumX4Y = 0;

            foreach (var point in points)
            {
                double x = point.X;
                double x2 = x * x;
                double x3 = x2 * x;
                double x4 = x3 * x;
                double x5 = x4 * x;
                double x6 = x5 * x;
                double x7 = x6 * x;
                double x8 = x7 * x;

                sumX += x;
                sumX2 += x2;
                sumX3 += x3;
                sumX4 += x4;
                sumX5 += x5;
                sumX6 += x6;
                sumX7 += x7;
                sumX8 += x8;

                sumY += point.Y;
                sumXY += x * point.Y;
                sumX2Y += x2 * point.Y;
                sumX3Y += x3 * point.Y;
                sumX4Y += x4 * point.Y;
            }

            // Entry [i,j] is the sum of x^(8-i-j), so the bottom-right entry is the point count.
            // Eighth powers grow fast, which is why callers pass normalized X.
            double[,] matrix = new double[5, 6];

            matrix[0, 0] = sumX8; matrix[0, 1] = sumX7; matrix[0, 2] = sumX6; matrix[0, 3] = sumX5; matrix[0, 4] = sumX4;
            matrix[1, 0] = sumX7; matrix[1, 1] = sumX6; matrix[1, 2] = sumX5; matrix[1, 3] = sumX4; matrix[1, 4] = sumX3;
            matrix[2, 0] = sumX6; matrix[2, 1] = sumX5; matrix[2, 2] = sumX4; matrix[2, 3] = sumX3; matrix[2, 4] = sumX2;
            matrix[3, 0] = sumX5; matrix[3, 1] = sumX4; matrix[3, 2] = sumX3; matrix[3, 3] = sumX2; matrix[3, 4] = sumX;
            matrix[4, 0] = sumX4; matrix[4, 1] = sumX3; matrix[4, 2] = sumX2; matrix[4, 3] = sumX; matrix[4, 4] = n;

            // Row i of the right-hand side is the sum of x^(4-i)·y, lining up with the matrix
            // rows.
            double[] b = new[] { sumX4Y, sumX3Y, sumX2Y, sumXY, sumY };
            double[] result = GaussianElimination(matrix, b);

            return (result[0], result[1], result[2], result[3], result[4]);
        }
    }
}
