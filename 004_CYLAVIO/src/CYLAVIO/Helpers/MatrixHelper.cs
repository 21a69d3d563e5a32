/*
 * Provides static numeric helpers on rectangular double arrays: clamping, two matrix products, a
 * Gauss-Jordan inverse, and a scan of an int list for the first pair whose values do not differ by
 * two. The methods share no state. They only read their inputs and allocate a fresh result array.
 * InvertMatrix returns null when it finds no usable pivot.
 */
using System;
using System.Collections.Generic;

namespace CYLAVIO.Helpers
{
    public class MatrixHelper
    {
        public MatrixHelper()
        {
        }

        /// <summary>
        /// Clamps a value between min and max (Math.Clamp not available in .NET 4.8).
        /// </summary>
        public static double Clamp(double value, double min, double max)
        {
            // When min exceeds max the result is min; for example, Clamp(3, 5, 1) gives Min(1, 3)
            // = 1, then Max(5, 1) = 5.
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// Multiples two matrices
        /// </summary>
        public static double[,] MatrixProduct(double[,] matrixA, double[,] matrixB)
        {
            int matrixARows = matrixA.GetLength(0);
            int matrixAColumns = matrixA.GetLength(1);
            // Despite the names, matrixBColumns is B's first dimension and matrixBRows its second,
            // so C is A-rows by B-columns and the summation length is taken from B alone.
            int matrixBColumns = matrixB.GetLength(0);
            int matrixBRows = matrixB.GetLength(1);
            double[,] matrixC = new double[matrixARows, matrixBRows];

            for (int i = 0; i < matrixARows; i += 1)
            {
                for (int j = 0; j < matrixBRows; j += 1)
                {
                    for (int k = 0; k < matrixBColumns; k += 1)
                    {
                        // C is zero-filled on allocation, so += accumulates each dot product
                        // directly.
                        matrixC[i, j] += matrixA[i, k] * matrixB[k, j];
                    }
                }
            }
            return matrixC;
        }

        /// <summary>
        /// Creates the inverse of a matrix in double precision
        /// </summary>
        public static double[,] InvertMatrix(double[,] matrix)
        {
            int length = matrix.GetLength(0);
            // The augmented matrix is [M | I]; reducing the left half to the identity turns the
            // right half into the inverse.
            double[,] IM = new double[length, 2 * length];
            double[,] RES;
            for (int i = 0; i < length; i += 1)
            {
                for (int j = 0; j < length; j += 1) IM[i, j] = matrix[i, j];
                IM[i, (i + length)] = 1;
            }

            int columnLength = 2 * length;
            for (int i = 0; i < length; i += 1)
            {
                // A pivot below 1 in magnitude is swapped with the first lower row whose entry in
                // this column is nonzero, not the largest one; for example, [[0,1],[1,0]] swaps
                // rows 0 and 1 at i = 0 and yields the inverse [[0,1],[1,0]].
                if (Math.Abs(IM[i, i]) < 1) // 1 instead of 0 because of 1 E^-16
                {
                    for (int k = i + 1; k < length; k += 1)
                    {
                        if (Math.Abs(IM[k, i]) > 0)
                        {
                            for (int j = 0; j < columnLength; j += 1)
                            {
                                double tempvarset = IM[i, j];
                                IM[i, j] = IM[k, j];
                                IM[k, j] = tempvarset;
                            }
                            break;
                        }
                    }
                }
                if (Math.Abs(IM[i, i]) > 0)
                {
                    // Every entry except the pivot is divided first, so IM[i, i] stays the divisor
                    // for the whole loop; it is set to 1 afterwards.
                    for (int j = 0; j < 2 * length; j += 1)
                        if (j != i) IM[i, j] /= IM[i, i];
                    IM[i, i] = 1;
                    for (int k = 0; k < length; k += 1)
                    {
                        if (k != i)
                        {
                            // The pivot is 1 here, so the factor is just IM[k, i], and subtracting
                            // that multiple of row i clears column i in every other row.
                            double tempvarget = IM[k, i] / IM[i, i];
                            for (int j = 0; j < columnLength; j += 1)
                                IM[k, j] -= tempvarget * IM[i, j];
                        }
                    }
                }
                // No nonzero pivot in this column: the matrix is singular, so null is returned.
                else return null;
            }

            // A zero in this diagonal entry would also mark a singular matrix; a column without a
            // pivot has already returned null above.
            if (IM[(length - 1), (length - 1)] == 0) return null;
            else
            {
                // The right half of the reduced augmented matrix now holds the inverse.
                RES = new double[length, length];
                for (int i = 0; i < length; i += 1)
                    for (int j = 0; j < length; j += 1)
                        RES[i, j] = IM[i, j + length];
                return RES;
            }
        }

        /// <summary>
        /// Multiplies two matrices
        /// </summary>
        /// <param name="a">less or equal matrix</param>
        public static double[,] MatrixMultiply(double[,] a, double[,] b)
        {
            double[,] c;
            // When the inner dimensions differ, a zero-filled a-rows by b-columns array is
            // returned instead of a product or an exception.
            if (a.GetLength(1) == b.GetLength(0))
            {
                c = new double[a.GetLength(0), b.GetLength(1)];
                for (int i = 0; i < c.GetLength(0); i += 1)
                {
                    for (int j = 0; j < c.GetLength(1); j += 1)
                    {
                        c[i, j] = 0;
                        for (int k = 0; k < a.GetLength(1); k += 1)
                            c[i, j] += a[i, k] * b[k, j];
                    }
                }
                return c;
            }
            else
            {
                c = new double[a.GetLength(0), b.GetLength(1)];
                return c;
            }
        }

        public static int FindBreakIndex(List<int> numbers)
        {
            // Pairs start at even indices, and with the bound Count - 3 the list's last pair is
            // never tested and lists shorter than four give -1; for example, [0,2,4,6,8,11]
            // returns -1, while [0,2,5,9,20,22] returns 2.
            for (int i = 0; i < numbers.Count - 3; i += 2)
            {
                if (numbers[i + 1] != numbers[i] + 2) // Knob-Index springt
                {
                    return i; // break Position
                }
            }
            return -1; // Kein Überlapp
        }
    }
}
