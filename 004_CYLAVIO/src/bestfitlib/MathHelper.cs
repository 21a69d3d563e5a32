/*
 * Static helpers for dense matrices held as rectangular double[,] arrays: products, inversion by
 * Gauss-Jordan elimination, transpose, reshaping, element-wise arithmetic, and printing. Every
 * operation returns a newly allocated array and leaves its inputs unchanged; none keeps state
 * between calls, so they can be chained in any order. Only MatrixMultiply, matrixReshape and
 * Division check shapes before working. The other methods trust the caller and throw
 * IndexOutOfRangeException when an operand is too small.
 */
using System;

namespace bestfitlib {
    public class MathHelper {
        public MathHelper() { }

        /// <summary>
        /// Standard row-by-column product with no shape check. The inner sum runs over B's row
        /// count, so A needs at least that many columns. Example: [[1,2]] times [[3],[4]] gives
        /// [[11]].
        /// </summary>
        public static double[,] MatrixProduct(double[,] matrixA, double[,] matrixB) {
            int matrixArow = matrixA.GetLength(0);
            int matrixAcol = matrixA.GetLength(1);
            int matrixBrow = matrixB.GetLength(0);
            int matrixBcol = matrixB.GetLength(1);

            double[,] matrixProduct = new double[matrixArow, matrixBcol];

            for (int i = 0; i < matrixArow; i++)
            {
                for (int j = 0; j < matrixBcol; j++)
                {
                    for (int k = 0; k < matrixBrow; k++)
                    {
                        // Accumulating into the cell works because a new double array starts at
                        // zero.
                        matrixProduct[i, j] += matrixA[i, k] * matrixB[k, j];
                    }
                }
            }
            return matrixProduct;
        }

        /// <summary>
        /// Copies columns 0 to 8 of d1 into a new array shaped like g, for g's row count. g
        /// supplies only the dimensions, so it needs at least 9 columns, and d1 needs at least as
        /// many rows as g and 9 columns. Any columns of g past 8 stay zero.
        /// </summary>
        public static double[,] setG(double[,] g, double[,] d1) {
            var n = g.GetLength(0);
            var column = g.GetLength(1);
            double[,] d = new double[n, column];
            int i = 0;
            int k = 0;
            while (i < n) {
                d[i, 0] = 0;
                d[i, 0] = d1[k, 0];
                d[i, 1] = 0;
                d[i, 1] = d1[k, 1];
                d[i, 2] = 0;
                d[i, 2] = d1[k, 2];
                i++;
                k++;
            }
            int hu = 0;
            int K = 0;
            while (hu < n) {
                d[hu, 3] = 0;
                d[hu, 3] = d1[K, 3];
                d[hu, 4] = 0;
                d[hu, 4] = d1[K, 4];
                d[hu, 5] = 0;
                d[hu, 5] = d1[K, 5];
                hu++;
                K++;
            }
            int H = 0;
            int I = 0;
            while (H < n) {
                d[H, 6] = 0;
                d[H, 6] = d1[I, 6];
                d[H, 7] = 0;
                d[H, 7] = d1[I, 7];
                d[H, 8] = 0;
                d[H, 8] = d1[I, 8];
                H++;
                I++;
            }
            return d;
        }

        /// <summary>
        /// For n = 0 this returns an empty 0-by-0 array.
        /// </summary>
        public static double[,] IdentityMatrix(int n) {
            double[,] d = new double[n, n];
            for (int i = 0; i < n; i++)
                d[i, i] = 1.0;
            return d;
        }

        /// <summary>
        /// Reads nums row by row and fills a c-by-r result down each column. Example: nums
        /// [[1,2,3],[4,5,6]] with r = 3, c = 2 gives [[1,3,5],[2,4,6]].
        /// </summary>
        public static double[,] matrixReshape(double[,] nums, int r, int c) {
            double[,] d = new double[c, r];
            // When nums is null or the element counts differ, nums itself is returned, not a copy.
            if ((nums == null) || (r * c != nums.GetLength(0) * nums.GetLength(1)))
                return nums;
            int cc = 0;
            int rr = 0;
            for (int i = 0; i < nums.GetLength(0); i++) {
                for (int j = 0; j < nums.GetLength(1); j++) {
                    d[cc, rr] = nums[i, j];
                    cc++;
                    // After c values one result column is full, so writing moves to the next
                    // column.
                    if (cc == c) {
                        rr++;
                        cc = 0;
                    }
                }
            }
            return d;
        }

        /// <summary>
        /// Gauss-Jordan elimination on the augmented matrix [A | I]. Once the left half becomes the
        /// identity, the right half holds the inverse. Only the row count is read, so the input
        /// should be square. Example: [[2,0],[0,4]] gives [[0.5,0],[0,0.25]].
        /// </summary>
        public static double[,] InvertMatrix(double[,] matrix) {
            int n = matrix.GetLength(0) + 0;
            double[,] matrix2 = new double[n, 2 * n];
            for (var j = 0; j < n; j++) {
                for (int i = 0; i < n; i++)
                    matrix2[j, i] = matrix[j, i];

                matrix2[j, j + n] = 1;
            }

            var cols = 2 * n;
            for (int i = 0; i < n; i++) {
                // A diagonal entry below 0.0001 in magnitude counts as zero. Its row is swapped
                // with the first lower row whose entry in the same column is larger, and the whole
                // augmented row is exchanged so the right half stays consistent.
                if (Math.Abs(matrix2[i, i]) < 0.0001)
                    for (int j = i + 1; j < n; j++)
                        if (Math.Abs(matrix2[j, i]) > 0.0001) {
                            for (int k = 0; k < cols; k++) {
                                double t = matrix2[i, k];
                                matrix2[i, k] = matrix2[j, k];
                                matrix2[j, k] = t;
                            }
                            break;
                        }

                // When no usable pivot is found, this column is skipped and elimination goes on
                // with the next row.
                if (Math.Abs(matrix2[i, i]) > 0.0001) {
                    for (int t = 0; t < cols; t++)
                        if (t != i) matrix2[i, t] /= matrix2[i, i];
                    matrix2[i, i] = 1;

                    // make other elements of this column 0
                    for (int j = 0; j < n; j++)
                        if (j != i) {
                            // The pivot is already 1 here, so ratio is just the entry being
                            // cleared.
                            var ratio = matrix2[j, i] / matrix2[i, i];
                            for (int k = 0; k < cols; k++)
                                matrix2[j, k] -= ratio * matrix2[i, k];
                        }
                }
            }

            // Null is returned only when the last diagonal entry is exactly zero. A singular
            // matrix that leaves a small nonzero residue there still produces a result.
            if (matrix2[n - 1, n - 1] == 0)
                return null;

            double[,] matrix3 = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    matrix3[i, j] = matrix2[i, j + n];

            return matrix3;
        }//inv



        /// <summary>
        /// The result keeps m1's shape, and each entry sums over k from 0 up to m1's row count.
        /// </summary>
        public static double[,] MultiplyMatrices(double[,] m1, double[,] m2) {
            int row = m1.GetLength(0);
            int col = m1.GetLength(1);
            double[,] matrix = new double[row, col];
            for (int i = 0; i < row; i++) {
                int j = 0;
                while (j < col) {
                    double r = 0;
                    for (int k = 0; k < row; k++)
                        r += m1[i, k] * m2[k, j];
                    matrix[i, j] = r;
                    j++;
                }
            }
            return matrix;
        }

        /// <summary>
        /// A new double array is already zero-filled, so the loop only makes that explicit.
        /// </summary>
        public static double[,] zeros(int a, int b) {
            double[,] c = new double[a, b];
            for (int i = 0; i < a; i++)
                for (int j = 0; j < b; j++)
                    c[i, j] = 0;
            return c;
        }

        public static double[,] ones(int a, int b) {
            double[,] matrix = new double[a, b];
            for (int i = 0; i < a; i++)
                for (int j = 0; j < b; j++)
                    matrix[i, j] = 1;
            return matrix;
        }


        //You should use this to transpose the matrix
        public static double[,] TransposeMatrix(double[,] matrix) {
            int row = matrix.GetLength(0);
            int column = matrix.GetLength(1);
            double[,] m = new double[column, row];
            for (int r = 0; r < column; r++) {
                int c = 0;
                while (c < row) {
                    m[r, c] = matrix[c, r];
                    c++;
                }
            }
            return m;
        }

        /// <summary>
        /// Element-wise difference over A's shape. B must be at least that large.
        /// </summary>
        public static double[,] SubstractMatrices(double[,] A, double[,] B) {
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            double[,] matrix = new double[row, column];
            for (int j = 0; j < column; j++) {
                int i = 0;
                while (i < row) {
                    matrix[i, j] = A[i, j] - B[i, j];
                    i++;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Element-wise sum over A's shape, under the same size rule as subtraction.
        /// </summary>
        public static double[,] AddMatrices(double[,] A, double[,] B) {
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            double[,] matrix = new double[row, column];
            for (int j = 0; j < column; j++) {
                int i = 0;
                while (i < row) {
                    matrix[i, j] = A[i, j] + B[i, j];
                    i++;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Element-wise square root. Negative entries become NaN, following Math.Sqrt.
        /// </summary>
        public static double[,] SqrtMatrix(double[,] A) {
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            double[,] matrix = new double[row, column];
            for (int j = 0; j < column; j++) {
                int i = 0;
                while (i < row) {
                    matrix[i, j] = Math.Sqrt(A[i, j]);
                    i++;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Squares each entry through Math.Pow(x, 2).
        /// </summary>
        public static double[,] SquareMatrix(double[,] A) {
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            double[,] matrix = new double[row, column];
            for (int j = 0; j < column; j++) {
                int i = 0;
                while (i < row) {
                    matrix[i, j] = Math.Pow(A[i, j], 2);
                    i++;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Returns a column vector with one entry per column of A. A needs at least as many rows as
        /// columns. Example: [[1,2],[3,4]] gives [[1],[4]].
        /// </summary>
        public static double[,] getDiagonalOfMatrix(double[,] A) {
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            double[,] matrix = new double[column, 1];
            int i = 0;
            while (i < column) {
                matrix[i, 0] = A[i, i];
                i++;
            }
            return matrix;
        }

        /// <summary>
        /// Multiplies every entry by the scalar a.
        /// </summary>
        public static double[,] ScalaerProduct(double[,] A, double a) {
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            double[,] matrix = new double[row, column];
            for (int j = 0; j < column; j++) {
                int i = 0;
                while (i < row) {
                    matrix[i, j] = A[i, j] * a;
                    i++;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Flips the sign of every entry.
        /// </summary>
        public static double[,] NegateMatrix(double[,] A) {
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            double[,] matrix = new double[row, column];
            for (int j = 0; j < column; j++) {
                int i = 0;
                while (i < row) {
                    matrix[i, j] = -A[i, j];
                    i++;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Divides every entry by a. When a is zero, results follow IEEE rules, giving infinities
        /// or NaN.
        /// </summary>
        public static double[,] DevideMatrix(double[,] A, double a) {
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            double[,] matrix = new double[row, column];
            for (int j = 0; j < column; j++) {
                int i = 0;
                while (i < row) {
                    matrix[i, j] = A[i, j] / a;
                    i++;
                }
            }
            return matrix;
        }


        /// <summary>
        /// When the inner dimensions differ, this returns an all-zero matrix sized a's rows by b's
        /// columns instead of throwing.
        /// </summary>
        public static double[,] MatrixMultiply(double[,] a, double[,] b) {
            double[,] M;
            if (a.GetLength(1) == b.GetLength(0)) {
                M = new double[a.GetLength(0), b.GetLength(1)];
                for (int i = 0; i < M.GetLength(0); i++) {
                    for (int j = 0; j < M.GetLength(1); j++) {
                        M[i, j] = 0.0;
                        for (int k = 0; k < a.GetLength(1); k++)
                            M[i, j] = M[i, j] + a[i, k] * b[k, j];
                    }
                }
                return M;
            }
            else {
                M = new double[a.GetLength(0), b.GetLength(1)];
                return M;
            }
        }

        /// <summary>
        /// Writes each entry followed by two spaces, one matrix row per console line.
        /// </summary>
        public static void display(double[,] d) {
            var n = d.GetLength(0);
            var colms = d.GetLength(1);
            for (int i = 0; i < n; i++) {
                for (int j = 0; j < colms; j++) {
                    Console.Write(string.Format("{0}  ", d[i, j]));
                }
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Builds the same text that display prints, ending each row with Environment.NewLine. An
        /// empty matrix yields an empty string.
        /// </summary>
        public static string getDisplayString(double[,] d) {
            var n = d.GetLength(0);
            var colms = d.GetLength(1);
            string weltara = "";
            for (int i = 0; i < n; i++) {
                for (int j = 0; j < colms; j++) {
                    weltara += string.Format("{0}  ", d[i, j]);
                }
                weltara += Environment.NewLine;
            }
            return weltara;
        }

        public double[,] reshape(double[,] d, int m, int n) {
            double[,] mat = new double[m, n];
            var oneDimArr = new double[m * n];

            return mat;
        }

        /// <summary>
        /// Element-wise quotient over div1's shape. When the check fails, a message is printed and
        /// the all-zero array is returned.
        /// </summary>
        public static double[,] Division(double[,] div1, double[,] div2) {
            int a = div1.GetLength(0);
            int b = div1.GetLength(1);
            double[,] div = new double[a, b];

            if (div1.GetLength(1) == div2.GetLength(0)) {
                for (int i = 0; i < a; i++)
                    for (int j = 0; j < b; j++)
                        div[i, j] = div1[i, j] / div2[i, j];
            }
            else
                Console.WriteLine("Matrix 1 column and Matrix 2 row shoud be same!");
            return div;
        }
    }
}
