using System;

namespace bestfitlib
{
    public class helmert2D
    {
        public helmert2D()
        { }

        /// <summary>
        /// Holds the two input arrays passed to Executehelmert2D and its output table in Results;
        /// getResults reads only Results, so it fails unless Results has been assigned.
        /// </summary>
        public struct helmert2DResutls
        {
            public double[,] input1;
            public double[,] input2;
            public double[,] Results;
            public double[,] tps;


            /// <summary>
            /// Builds a text table of Results with each value rounded to 4 decimals and followed by
            /// a space, and a CRLF after each row; number formatting follows the current culture.
            /// </summary>
            public string getResults()
            {
                string st = "";
                for (int i = 0; i < Results.GetLength(0); i++)
                {
                    for (int j = 0; j < Results.GetLength(1); j++)
                    {
                        st = st + Math.Round(Results[i, j], 4).ToString() + " ";
                    }
                    st = st + "\r\n" ;
                }
                return st;
            }
        }

        /// <summary>
        /// Model is x' = Tx + scale*(cos r*x + sin r*y), y' = Ty + scale*(-sin r*x + cos r*y), with
        /// r in radians; e.g. r = pi/2, scale = 2 maps (1,0) to (Tx, Ty-2).
        /// </summary>
        public struct helmertParam
        {
            public double Tx;
            public double Ty;
            public double rotation;
            public double scale;
        }

     
        
        /// <summary>
        /// Rows of D1 (source) and D2 (target) are paired by index; columns 0 and 1 are fitted, and
        /// column 2 is read as height, so both need at least three columns and D2 at least as many
        /// rows as D1.
        /// </summary>
        public helmert2DResutls Executehelmert2D(double[,] D1,double[,] D2, ref helmertParam param)
        {

            helmert2DResutls results = new helmert2DResutls();
            results.input1 = D1;
            results.input2 = D2;


            double[,] A, Acopy, l, x;
            double[,] P, AtP, N, Atl;
            double x0, y0, a, b, inta, intb, it, it1;
            double iter = 0.0;
            bool iterate;
            // Iteration starts from the identity transform: no shift, no rotation, unit scale.
            double[] init = { 0.0, 0.0, 0.0, 1.0 };
            x0 = init[0];
            y0 = init[1];
            a = init[2];
            b = init[3];
            double[] param0 = { x0, y0, a, b };



            int n = D1.GetLength(0);
            do
            {
                // Linearised design matrix: rows 0..n-1 are x equations, rows n..2n-1 are y
                // equations, and the columns hold the partial derivatives with respect to x0, y0,
                // a and b.
                A = gmath.GetArray(2 * n, 4);
                l = gmath.GetArray(2 * n, 1);
                inta = Math.Cos(a);
                intb = Math.Sin(a);
                for (int i=0;i< n; i++)
                {
                    gmath.SetValue(A,i,0, 1);
                    gmath.SetValue(A, i, 1, 0);
                    gmath.SetValue(A, i, 2, b * (-intb * D1[i, 0] + inta * D1[i, 1]));
                    gmath.SetValue(A, i, 3, (inta * D1[i, 0] + intb * D1[i, 1]));
                }

                for (int i = 0; i < n; i++)
                {
                    gmath.SetValue(A, i+ n, 0, 0);
                    gmath.SetValue(A, i + n, 1, 1);
                    gmath.SetValue(A, i + n, 2, b * (-inta * D1[i, 0] - intb * D1[i, 1]));
                    gmath.SetValue(A, i + n, 3, (-intb * D1[i, 0] + inta * D1[i, 1]));
                }

                // l holds observed target minus the value predicted by the current parameters.
                for (int i = 0; i < n; i++)
                {
                    gmath.SetValue(l, i, 0, (D2[i, 0] - x0 - b * (inta * D1[i, 0] + intb * D1[i, 1])));
                }

                for (int i = 0; i < n; i++)
                {
                    gmath.SetValue(l, i+ n, 0, (D2[i, 1] - y0 - b * (-intb * D1[i, 0] + inta * D1[i, 1])));
                }

                Acopy = new double[A.GetLength(0), 4];
                for (int i = 0; i < A.GetLength(0); i++)
                {
                    gmath.SetValue(Acopy, i, 0, gmath.GetValue(A, i, 0));
                    gmath.SetValue(Acopy, i, 1, gmath.GetValue(A, i, 1));
                    gmath.SetValue(Acopy, i, 2, gmath.GetValue(A, i, 2));
                    gmath.SetValue(Acopy, i, 3, gmath.GetValue(A, i, 3));
                }

                // Weighted normal equations N x = A'P l give the corrections; N is 4x4, so at
                // least two points are needed for it to be invertible.
                P = gmath.GetDiagArray(Acopy.GetLength(0));
                AtP = gmath.mtxMul(gmath.transpose(Acopy), P);
                N = gmath.mtxMul(AtP, Acopy);
                Atl = gmath.mtxMul(gmath.mtxMul(gmath.transpose(Acopy), P), l);
                x = gmath.mtxMul(gmath.inverse(N), Atl);

                // Convergence uses the RMS of the two translation corrections and the rotation
                // correction; the scale correction is not tested.
                it = Math.Sqrt((gmath.GetValue(x, 0, 0) * gmath.GetValue(x, 0, 0) + gmath.GetValue(x, 1, 0) * gmath.GetValue(x, 1, 0)) / 2.0);
                it1 = gmath.GetValue(x, 2, 0);
                iter = iter + 1.0;
                x0 = x0 + gmath.GetValue(x, 0, 0);
                y0 = y0 + gmath.GetValue(x, 1, 0);
                a = a + gmath.GetValue(x, 2, 0);

                // A scale correction is applied only if it keeps b positive; otherwise b stays
                // unchanged for this pass.
                if (b + gmath.GetValue(x, 3, 0) > 0) b = b + gmath.GetValue(x, 3, 0);
                param0[0] = x0;
                param0[1] = y0;
                param0[2] = a;
                param0[3] = b;

                // Stops when both tests fall below 1e-10, or after at most 101 passes because iter
                // is incremented before the check; reaching the limit raises no error.
                iterate = !((Math.Abs(it) < 1e-10) && (Math.Abs(it1) < 1e-10)) && iter <= 100;
            } while (iterate!=false);

            double ya = 0.0, za = 0.0;
            double[,] C,K;
            C = new double[n, D1.GetLength(1) + 3];
            K = new double[n, 3];
            a = param0[2];
            inta = Math.Cos(a);
            intb = Math.Sin(a);
            for (int i=0; i< n; i++)
            {
                gmath.SetValue(K, i, 1, param0[1] + param0[3] * (-intb * D1[i, 0] + inta * D1[i, 1]));
                gmath.SetValue(K, i, 0, param0[0] + param0[3] * ( inta * D1[i, 0] + intb * D1[i, 1]));
                gmath.SetValue(K, i, 2, D2[i, 2]);
                // ya sums the source-minus-target heights; za is their mean offset, which is NaN
                // when n is 0.
                ya = ya + D1[i, 2] - D2[i, 2];
            }

            za = ya / n;
            for (int i=0; i<n; i++)
            {
                // C columns: x and y residuals of the transformed points, the height residual
                // after removing the mean offset, then the transformed x, y and the target height.
                gmath.SetValue(C, i, 0, K[i,0]-D2[i, 0]);
                gmath.SetValue(C, i, 1, K[i,1]-D2[i, 1]);
                gmath.SetValue(C, i, 2, D2[i, 2] - (D1[i,2] - za));
                gmath.SetValue(C, i, 3, K[i,0]);
                gmath.SetValue(C, i, 4, K[i,1]);
                gmath.SetValue(C, i, 5, K[i,2]);

            }


            // Final parameters are written back through the ref argument, rotation in radians.
            param.Tx = param0[0];
            param.Ty = param0[1];
            param.rotation = param0[2];
            param.scale = param0[3];

            results.Results = C;


            return results;
        }


        
    }
}
