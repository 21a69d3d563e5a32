namespace Singletons
{
    internal static class LambertConicInverseProjector
    {
        // Inverse Lambert conformal conic (one standard parallel, at the origin latitude): grid x, y to latitude and longitude, in radians.
        internal static (double, double) Inverse(double x, double y, double falseEasting, double falseNorthing, double a, double e, double lon0, double lat0)
        {
            double n = System.Math.Sin(lat0);
            double m0 = System.Math.Cos(lat0) / System.Math.Sqrt(1 - e * e * n * n);
            double t0 = T(lat0, e);
            double f = m0 / (n * System.Math.Pow(t0, n));
            double rho0 = a * f * System.Math.Pow(t0, n);
            double dx = x - falseEasting, dy = rho0 - (y - falseNorthing);
            if (n < 0) { dx = -dx; dy = -dy; }
            double rho = System.Math.Sign(n) * System.Math.Sqrt(dx * dx + dy * dy);
            double t = System.Math.Pow(rho / (a * f), 1 / n);
            double lon = System.Math.Atan2(dx, dy) / n + lon0;
            double lat = System.Math.PI / 2 - 2 * System.Math.Atan(t);
            for (int i = 0; i < 20; i++)
            {
                double s = e * System.Math.Sin(lat);
                lat = System.Math.PI / 2 - 2 * System.Math.Atan(t * System.Math.Pow((1 - s) / (1 + s), e / 2));
            }
            return (lat, lon);
        }

        private static double T(double lat, double e)
        {
            double s = e * System.Math.Sin(lat);
            return System.Math.Tan(System.Math.PI / 4 - lat / 2) / System.Math.Pow((1 - s) / (1 + s), e / 2);
        }
    }
}
