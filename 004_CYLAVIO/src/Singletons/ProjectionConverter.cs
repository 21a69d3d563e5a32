/*
 * Converts between geographic latitude/longitude in degrees and planar X/Y with the ellipsoidal
 * Lambert conformal conic projection on two standard parallels. A converter holds one ellipsoid
 * (semi-major axis a, eccentricity e) and one Measurements record whose fields serve as false
 * easting (First), false northing (Second), the two standard parallels (Third, Fourth), the origin
 * latitude (Fifth) and the central meridian (Sixth). Each public method recomputes the cone
 * constants n, F and the origin radius rho0 from that state on every call, so no call has to come
 * first. ToLatLon inverts ToProjected, and ComputeScaleFactor repeats that inverse to find a
 * latitude before evaluating the scale there.
 */
namespace Singletons
{
    using CYLAVIO.Models.Geodetic;
    using System;
    using static System.Math;

    internal class ProjectionConverter
    {
        /// <summary>
        /// Set only by the constructor and never reassigned in this class, so one instance always
        /// projects with the same ellipsoid and parameters.
        /// </summary>
        private Ellipsoid ellipsoid;
        private Measurements parameters;

        public ProjectionConverter(Ellipsoid elp, Measurements param)
        {
            ellipsoid = elp;
            parameters = param;
        }

        /// <summary>
        /// Public, static and writable; ComputeScaleFactor reads this field, while the other
        /// methods use Math.PI directly.
        /// </summary>
        public static double Pi = PI;

        /// <summary>
        /// Conversion: latitude-longitude in degrees to projected X and Y.
        /// </summary>
        /// <param name="latLon">LatLon</param>
        /// <returns>X in meter and Y in meter</returns>
        public projXY ToProjected(LatLon latLon)
        {
            double e = ellipsoid.e;
            double phi1 = DegreesToRadians(parameters.Third);
            double phi2 = DegreesToRadians(parameters.Fourth);
            double phi0 = DegreesToRadians(parameters.Fifth);
            double phi = DegreesToRadians(latLon.lat);

            // m is cos(phi) divided by the ellipsoid factor Sqrt(1 - e²sin²phi); at phi = 0 it is
            // 1/1 = 1.
            double m1 = Cos(phi1) / Sqrt(1.0 - e * e * Sin(phi1) * Sin(phi1));
            double m2 = Cos(phi2) / Sqrt(1.0 - e * e * Sin(phi2) * Sin(phi2));

            // At phi = 0, Tan(PI/4) = 1 and the ratio is 1, so t = 1; t falls toward 0 as phi
            // nears 90 degrees, where Pow(t, n) and thus rho become 0.
            double t = Tan(PI / 4.0 - phi / 2.0) / Pow((1.0 - e * Sin(phi)) / (1.0 + e * Sin(phi)), e / 2.0);
            double t1 = Tan(PI / 4.0 - phi1 / 2.0) / Pow((1.0 - e * Sin(phi1)) / (1.0 + e * Sin(phi1)), e / 2.0);
            double t2 = Tan(PI / 4.0 - phi2 / 2.0) / Pow((1.0 - e * Sin(phi2)) / (1.0 + e * Sin(phi2)), e / 2.0);
            double t0 = Tan(PI / 4.0 - phi0 / 2.0) / Pow((1.0 - e * Sin(phi0)) / (1.0 + e * Sin(phi0)), e / 2.0);

            // If Third equals Fourth, both differences are zero and n is NaN, which then carries
            // into every output.
            double n = (Log(m1) - Log(m2)) / (Log(t1) - Log(t2));
            double F = m1 / (n * Pow(t1, n));
            double rho = ellipsoid.a * F * Pow(t, n);
            double rho0 = ellipsoid.a * F * Pow(t0, n);
            // The longitude offset from Sixth is scaled by n; the difference is not wrapped at
            // ±180 degrees.
            double theta = n * DegreesToRadians(latLon.lon - parameters.Sixth);

            var outXY = new projXY();
            outXY.x = parameters.First + rho * Sin(theta);
            // y is measured from rho0, so the origin latitude on the central meridian maps exactly
            // to (First, Second).
            outXY.y = parameters.Second + rho0 - rho * Cos(theta);

            return outXY;
        }

        /// <summary>
        /// Conversion: projected X and Y to latitude-longitude in degrees.
        /// </summary>
        public LatLon ToLatLon(projXY point)
        {
            double e = ellipsoid.e;
            double phi1 = DegreesToRadians(parameters.Third);
            double phi2 = DegreesToRadians(parameters.Fourth);
            double phi0 = DegreesToRadians(parameters.Fifth);

            double m1 = Cos(phi1) / Sqrt(1.0 - e * e * Sin(phi1) * Sin(phi1));
            double m2 = Cos(phi2) / Sqrt(1.0 - e * e * Sin(phi2) * Sin(phi2));

            double t1 = Tan(PI / 4.0 - phi1 / 2.0) / Pow((1.0 - e * Sin(phi1)) / (1.0 + e * Sin(phi1)), e / 2.0);
            double t2 = Tan(PI / 4.0 - phi2 / 2.0) / Pow((1.0 - e * Sin(phi2)) / (1.0 + e * Sin(phi2)), e / 2.0);

            double n = (Log(m1) - Log(m2)) / (Log(t1) - Log(t2));

            double t0 = Tan(PI / 4.0 - phi0 / 2.0) / Pow((1.0 - e * Sin(phi0)) / (1.0 + e * Sin(phi0)), e / 2.0);

            double F = m1 / (n * Pow(t1, n));
            double rho0 = ellipsoid.a * F * Pow(t0, n);

            double dx = point.x - parameters.First;
            double dy = rho0 - (point.y - parameters.Second);

            // Multiplying by the sign of n gives rho the same sign as n, which is negative for a
            // cone whose parallels are both southern.
            double rho = n / Abs(n) * Sqrt(Pow(dx, 2.0) + Pow(dy, 2.0));
            double t = Pow(rho / (ellipsoid.a * F), 1.0 / n);

            // Starts from the spherical latitude, then four fixed passes refine it toward the
            // ellipsoidal one; there is no convergence test.
            double lat = PI / 2.0 - 2.0 * Atan(t);
            for (int i = 0; i < 4; i++)
            {
                lat = PI / 2.0 - 2.0 * Atan(t * Pow((1.0 - e * Sin(lat)) / (1.0 + e * Sin(lat)), e / 2.0));
            }

            // Atan(dx/dy) stays within ±PI/2; with dx = 0 theta is 0, so the longitude comes back
            // as Sixth.
            double theta = Atan(dx / dy);

            LatLon latLon = new LatLon(0, 0);
            latLon.lat = RadiansToDegrees(lat);
            // Dividing by n undoes the scaling of the longitude offset applied in ToProjected.
            latLon.lon = RadiansToDegrees(theta / n) + parameters.Sixth;
            return latLon;
        }

        /// <summary>
        /// Grid scale factor at a projected point.
        /// </summary>
        public double ComputeScaleFactor(projXY point)
        {
            double e = ellipsoid.e;
            double phi0 = DegreesToRadians(parameters.Fifth);

            double m0 = Cos(phi0) / Sqrt(1.0 - e * e * Sin(phi0) * Sin(phi0));
            // Here n is taken from the Third and Fourth parallels, as in ToProjected.
            double phi1 = DegreesToRadians(parameters.Third);
            double phi2 = DegreesToRadians(parameters.Fourth);
            double m1 = Cos(phi1) / Sqrt(1.0 - e * e * Sin(phi1) * Sin(phi1));
            double m2 = Cos(phi2) / Sqrt(1.0 - e * e * Sin(phi2) * Sin(phi2));
            double t1 = Tan(Pi / 4.0 - phi1 / 2.0) / Pow((1.0 - e * Sin(phi1)) / (1.0 + e * Sin(phi1)), e / 2.0);
            double t2 = Tan(Pi / 4.0 - phi2 / 2.0) / Pow((1.0 - e * Sin(phi2)) / (1.0 + e * Sin(phi2)), e / 2.0);
            double n = (Log(m1) - Log(m2)) / (Log(t1) - Log(t2));
            double t0 = Tan(Pi / 4.0 - phi0 / 2.0) / Pow((1.0 - e * Sin(phi0)) / (1.0 + e * Sin(phi0)), e / 2.0);

            double F = m1 / (n * Pow(t1, n));
            // This rho0, the divisor below and rhoLat are each multiplied by a value read from
            // ResourceConstants, so these radii match ToLatLon's only when those values are 1.
            double rho0 = ellipsoid.a * F * Pow(t0, n) * ResourceConstants.ReadDouble(181420);

            double dx = point.x - parameters.First;
            double dy = rho0 - (point.y - parameters.Second);

            double rho = n / Abs(n) * Sqrt(Pow(dx, 2.0) + Pow(dy, 2.0));
            double t = Pow(rho / (ellipsoid.a * F * ResourceConstants.ReadDouble(181444)), 1.0 / n);

            double lat = Pi / 2.0 - 2.0 * Atan(t);
            for (int i = 0; i < 4; i++)
            {
                lat = Pi / 2.0 - 2.0 * Atan(t * Pow((1.0 - e * Sin(lat)) / (1.0 + e * Sin(lat)), e / 2.0));
            }

            double tLat = Tan(Pi / 4.0 - lat / 2.0) / Pow((1.0 - e * Sin(lat)) / (1.0 + e * Sin(lat)), e / 2.0);
            double rhoLat = ellipsoid.a * F * Pow(tLat, n) * ResourceConstants.ReadDouble(181676);

            // Writes a StringTable string followed by rhoLat to standard output on every call.
            Console.WriteLine(StringTable.ReadInternedString(172667) + rhoLat.ToString());

            // The scale is rhoLat·n divided by a·m at the found latitude, with m written out
            // inline as Cos(lat) / Sqrt(1 - e²sin²lat).
            return Sqrt(1.0 - Pow(e, 2.0) * Pow(Sin(lat), 2.0)) * rhoLat * n / (ellipsoid.a * Cos(lat));
        }

        public static double DegreesToRadians(double degrees)
        {
            // For example, 90 degrees gives 90·PI/180 = PI/2 ≈ 1.5708.
            return degrees * PI / 180.0;
        }

        public static double RadiansToDegrees(double radians)
        {
            return 180.0 * radians / PI;
        }
    }
}
