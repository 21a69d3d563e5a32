namespace Singletons
{
    internal static class LambertConicForwardProjector
    {
        // Forward Lambert conformal conic (one standard parallel, at the origin latitude), the counterpart of LambertConicInverseProjector.Inverse: latitude and longitude in radians to grid x, y.
        internal static (double, double) Forward(double lat, double lon, double falseEasting, double falseNorthing, double a, double e, double lon0, double lat0)
        {
            double n = System.Math.Sin(lat0);
            double m0 = System.Math.Cos(lat0) / System.Math.Sqrt(1 - e * e * n * n);
            double f = m0 / (n * System.Math.Pow(T(lat0, e), n));
            double rho0 = a * f * System.Math.Pow(T(lat0, e), n);
            double rho = a * f * System.Math.Pow(T(lat, e), n);
            double theta = n * (lon - lon0);
            return (falseEasting + rho * System.Math.Sin(theta), falseNorthing + rho0 - rho * System.Math.Cos(theta));
        }
        private static double T(double lat, double e)
        {
            double s = e * System.Math.Sin(lat);
            return System.Math.Tan(System.Math.PI / 4 - lat / 2) / System.Math.Pow((1 - s) / (1 + s), e / 2);
        }
    }
}
