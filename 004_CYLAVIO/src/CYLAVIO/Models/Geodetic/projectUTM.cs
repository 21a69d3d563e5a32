using System;

namespace CYLAVIO.Models.Geodetic
{
    public class projectUTM
    {
        /// <summary>
        /// Zone number recorded by fromZone; setZone derives CentralMeridian from it, so the two
        /// are called in that order.
        /// </summary>
        public int zone;
        public Ellipsoid Datum;
        /// <summary>
        /// Central meridian in degrees. It stays 0 until a backwardProject overload sets it, and
        /// getGridScaleFactor reads it, so a backward call must come first for the scale factor to
        /// use the right meridian.
        /// </summary>
        public double CentralMeridian;
        /// <summary>
        /// Only the ellipsoid is stored; zone and CentralMeridian keep their defaults until a
        /// backward projection call sets them.
        /// </summary>
        public projectUTM(Ellipsoid e)
        {
            Datum = e;
        }
        //==============================================================================
        public static Tuple<double, double> ForwardUtm(double a, double e, double p0, double l0, double k0, double p, double l, double fE = 0, double fN = 0)
        {
            //******************************************************************************
            // a,e - Projection's Ellipsoid Parameters
            // po, lo - parameters of projection's origin 
            // ko - scale factor at origin
            // p,l - LatLon for projection
            // fE,fN - False Easting and Northing
            //
            // Returned UTM ProjXY in Tuple<>
            //******************************************************************************
            double f0 = DegreesToRadians(p0);
            // The trigonometric series below works in radians, so origin and point are converted
            // first.
            double l0a = DegreesToRadians(l0);
            double phi = DegreesToRadians(p);
            double lambda = DegreesToRadians(l);
            double e2 = e * e;
            // a1 is a over sqrt(1 − e² sin²φ), the prime vertical radius of curvature; at the
            // equator, where φ = 0, it equals a.
            double a1 = a / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi));

            // Tn = tan²φ, Cn = e2·cos²φ with e2 as passed, and A = longitude offset from the
            // origin times cos φ. For example, φ = 0 and λ − λ0 = 3° give A ≈ 0.05236.
            double Tn = Math.Tan(phi) * Math.Tan(phi);
            double Cn = e2 * Math.Cos(phi) * Math.Cos(phi);
            double A = (lambda - l0a) * Math.Cos(phi);
            // Mnn adds a1·tanφ·(A²/2 + …A⁴/24 + …A⁶/720) to the northing; at the equator tanφ = 0,
            // so it vanishes.
            double Mnn = a1 * Math.Tan(phi) * (A * A / 2 +
                (5 - Tn + 9 * Cn + 4 * Cn * Cn) * A * A * A * A / 24 +
                (61 - 58 * Tn + Tn * Tn + 600 * Cn - 330 * e2) * A * A * A * A * A * A / 720);
            // Easting k0·a1·(A + …A³/6 + …A⁵/120). The fE and fN arguments are not applied
            // anywhere in this method; ForwardProject adds the false offsets itself.
            double KEN = k0 * (a1 * (A + (1 - Tn + Cn) * A * A * A / 6 + (5 - 18 * Tn + Tn * Tn + 72 * Cn - 58 * e2) * A * A * A * A * A / 120));
            // Northing is k0 times the meridian arc from the origin latitude to φ, plus Mnn. With
            // p0 = 0 the origin arc is 0.
            double Mdd = k0 * (MeridianArcLength(phi, a, e) - MeridianArcLength(f0, a, e) + Mnn);
            return new Tuple<double, double>(KEN, Mdd);
        }
        //==============================================================================
        public projXY ForwardProject(LatLon ll, Projection prj)
        {
            // Technically, this should be a Virtual function of the base "Projection"
            // class  Since we use UTM exclusively to create displayable geometry
            // we are going to ignore many other projection types
            (double a, double b) = ForwardUtm(Datum.a, Datum.e, prj.LatOrigin, prj.LonOrigin, prj.ScaleFactor, ll.lat, ll.lon, prj.FalseEasting, prj.FalseNorthing);
            // The ForwardUtm result is divided by LinearUnit, then FalseEasting and FalseNorthing
            // are added unscaled. For example, LinearUnit 1, easting 1000 and FalseEasting 500000
            // give fx = 501000.
            projXY p = new projXY();
            (p.fx, p.fy) = (a / prj.LinearUnit + prj.FalseEasting, b / prj.LinearUnit + prj.FalseNorthing);
            return p;
        }
        //========================================================
        private void fromZone(int z)
        {
            // Only records the zone; setZone must follow to get a central meridian.
            zone = z;
        }
        //========================================================
        private void setZone()
        {
            // Either branch gives 6·zone − 183 degrees: zone 1 gives −177, zone 31 gives 3, zone
            // 60 gives 177.
            if (zone < 31)
                CentralMeridian = 6 * zone - 183;
            else
                CentralMeridian = 6 * zone - 183;
        }
        //========================================================
        public double getGridScaleFactor(LatLon ll)
        {
            // The result is k0·(1 + (1+n)A²/2 + …A⁴/24 + …A⁶/720), with A the longitude distance
            // from CentralMeridian times cos latitude. On the central meridian A = 0, so the
            // result is exactly 0.9996.
            double b = DegToRad(ll.lon);
            double b0 = DegToRad(CentralMeridian);
            double f0 = DegToRad(ll.lat);
            // Fixed at 0.9996 rather than taken from a Projection's ScaleFactor.
            double k = 0.9996;
            double c2 = Datum.e2;
            double T = Math.Pow(Math.Tan(f0), 2);
            double n = c2 * Math.Pow(Math.Cos(f0), 2);
            double A = (b - b0) * Math.Cos(f0);
            return k * (1 + (1 + n) * Math.Pow(A, 2) / 2 + (5 - 4 * T + 42 * n + 13 * Math.Pow(n, 2) - 28 * c2) * Math.Pow(A, 4) / 24 + (61 - 148 * T + 16 * Math.Pow(T, 2)) * Math.Pow(A, 6) / 720);
        }
        //======================================================
        public LatLon backwardProject(projXY pxy, int z, bool North)
        {
            // For conversion without knowing the '84 CM
            fromZone(z);   //1st set the zone
            setZone();     // based on the zone, set the central merdian
            // Removes the 500000 false easting and undoes the 0.9996 scale to get a true-scale
            // distance from the central meridian.
            double x = (pxy.fx - 500000) / 0.9996;
            double y;

            // A southern-hemisphere northing has 10000000 subtracted; a northern one is only
            // unscaled.
            if (North == true)
                y = pxy.fy / 0.9996;
            else
                y = (pxy.fy - 10000000) / 0.9996;

            double e = Datum.e;
            // A0 to A8 are the meridian arc series coefficients up to e⁸, so M(φ) = a(A0φ − A2
            // sin2φ + A4 sin4φ − A6 sin6φ + A8 sin8φ).
            double A0 = 1 - 0.25 * Math.Pow(e, 2) - 3.0 / 64 * Math.Pow(e, 4) - 5.0 / 256 * Math.Pow(e, 6) - 175.0 / 16384 * Math.Pow(e, 8);
            double A2 = 0.375 * (Math.Pow(e, 2) + 0.25 * Math.Pow(e, 4) + 15.0 / 128 * Math.Pow(e, 6) - 455.0 / 4096 * Math.Pow(e, 8));
            double A4 = 15.0 / 256 * (Math.Pow(e, 4) + 0.75 * Math.Pow(e, 6) - 77.0 / 128 * Math.Pow(e, 8));
            double A6 = 35.0 / 3072 * (Math.Pow(e, 6) - 41.0 / 32 * Math.Pow(e, 8));
            double A8 = -315.0 / 131072 * Math.Pow(e, 8);

            // Starts from the guess y/a, then takes two Newton steps φ ← φ − (M(φ) − y)/M′(φ) to
            // find the footpoint latitude whose arc equals y. dM is the term-by-term derivative of
            // M.
            double phi = y / Datum.a;
            double M = Datum.a * (A0 * phi - A2 * Math.Sin(2 * phi) + A4 * Math.Sin(4 * phi) - A6 * Math.Sin(6 * phi) + A8 * Math.Sin(8 * phi));
            double dM = Datum.a * (A0 - 2 * A2 * Math.Cos(2 * phi) + 4 * A4 * Math.Cos(4 * phi) - 6 * A6 * Math.Cos(6 * phi) + 8 * A8 * Math.Cos(8 * phi));
            phi -= (M - y) / dM;
            M = Datum.a * (A0 * phi - A2 * Math.Sin(2 * phi) + A4 * Math.Sin(4 * phi) - A6 * Math.Sin(6 * phi) + A8 * Math.Sin(8 * phi));
            dM = Datum.a * (A0 - 2 * A2 * Math.Cos(2 * phi) + 4 * A4 * Math.Cos(4 * phi) - 6 * A6 * Math.Cos(6 * phi) + 8 * A8 * Math.Cos(8 * phi));
            phi -= (M - y) / dM;

            // At the footpoint, N is the prime vertical radius and R the meridian radius, and eta²
            // = Datum.e2·cos²φ. P, Q, S and T are the polynomial coefficients of the series in D.
            double tn = Math.Tan(phi);
            double N = Datum.a / Math.Sqrt(1 - e * e * Math.Sin(phi) * Math.Sin(phi));
            double R = Datum.a * (1 - e * e) / Math.Pow(Math.Sqrt(1 - Math.Pow(e, 2) * Math.Pow(Math.Sin(phi), 2)), 3);
            double eta = Math.Sqrt(Datum.e2 * Math.Pow(Math.Cos(phi), 2));
            double P = 1 + 2 * Math.Pow(tn, 2) + Math.Pow(eta, 2);
            double Q = 5 + 3 * Math.Pow(tn, 2) + Math.Pow(eta, 2) - 4 * Math.Pow(eta, 4) - 9 * Math.Pow(tn, 2) * Math.Pow(eta, 2);
            double S = 5 + 28 * Math.Pow(tn, 2) + 24 * Math.Pow(tn, 4) + 6 * Math.Pow(eta, 2) + 8 * Math.Pow(tn, 2) * Math.Pow(eta, 2);
            double T = 61 + 90 * Math.Pow(tn, 2) + 46 * Math.Pow(eta, 2) + 45 * Math.Pow(tn, 4) - 252 * Math.Pow(tn, 2) * Math.Pow(eta, 2)
                - 3 * Math.Pow(eta, 4) - 66 * Math.Pow(tn, 2) * Math.Pow(eta, 4) - 90 * Math.Pow(tn, 4) * Math.Pow(eta, 2) + 225 * Math.Pow(tn, 4) * Math.Pow(eta, 4);

            // D is the easting as a fraction of N. The latitude subtracts tanφ·N/R times even
            // powers of D from the footpoint, and longitude adds odd powers of D over cos φ. With
            // x = 0, D = 0, so the result is the footpoint latitude on CentralMeridian.
            double D = x / N;
            LatLon ll = new LatLon(0, 0);
            ll.lat = phi - tn * N / R * (0.5 * Math.Pow(D, 2) - (Q / 24 * Math.Pow(D, 4) + T / 720 * Math.Pow(D, 6)));
            ll.lat = RadToDeg(ll.lat);
            ll.lon = DegToRad(CentralMeridian) + 1 / Math.Cos(phi) * (D - P / 6 * Math.Pow(D, 3) + S / 120 * Math.Pow(D, 5));
            ll.lon = RadToDeg(ll.lon);
            return ll;
        }

        /// <summary>
        /// Same conversion as DegToRad; the static ForwardUtm and InverseUtm use this private pair.
        /// </summary>
        private static double DegreesToRadians(double degree)
        { return degree * Math.PI * (1/180.0); }

        private static double RadToDegree(double rad)
        { return rad * (180.0/Math.PI); }

        /// <summary>
        /// Meridian arc length from the equator to latitude p (radians), as a series to e⁶ in the
        /// units of a. It returns 0 at p = 0 and is negative south of the equator.
        /// </summary>
        public static double MeridianArcLength(double p, double a, double e)
        {
            var M = (a * ((1 - (e * e / 4) - (3 * Math.Pow(e, 4) / 64) - (5 * Math.Pow(e, 6) / 256)) * p
                        - ((3 * Math.Pow(e, 2) / 8) + (3 * Math.Pow(e, 4) / 32) + (45 * Math.Pow(e, 6) / 1024)) * Math.Sin(2 * p)
                        + ((15 * Math.Pow(e, 4) / 256) + (45 * Math.Pow(e, 6) / 1024)) * Math.Sin(4 * p)
                        - (35 * Math.Pow(e, 6) / 3072) * Math.Sin(6 * p)));
            return M;
        }
        //==============================================================================
        public static Tuple<double, double> InverseUtm(double a, double e, double p0, double l0, double k0, double x, double y, double fE = 0, double fN = 0)
        {
            //******************************************************************************
            // a,e - Projection's (UTM) Ellipsoid Parameters
            // po, lo - parameters of projection's origin 
            // ko - scale factor at origin
            // x,y - projected coordinates
            // fE,fN - False Easting and Northing
            //
            // Returned LatLon in Tuple<>
            //******************************************************************************
            x = x - fE;
            // Unlike ForwardUtm, this method does subtract the false offsets it is given.
            y = y - fN;
            double f0 = DegreesToRadians(p0);
            double l0a = DegreesToRadians(l0);
            double c2 = e * e;
            double n = c2 / (1 - c2);
            // Arc length of the footpoint: the origin's meridian arc plus the northing with k0
            // removed.
            double Mdd = MeridianArcLength(f0, a, e) + y / k0;
            // theta is built from √(1 − e²). g divides the arc by the series factor a(1 − e²/4 −
            // …), and sigma1 corrects g by sine terms in theta to give the footpoint latitude.
            double theta = (1 - Math.Sqrt(1 - c2)) / (1 + Math.Sqrt(1 - c2));
            double g = Mdd / (a * (1 - c2 / 4 - 3 * Math.Pow(c2, 2) / 64 - 5 * Math.Pow(c2, 3) / 256));
            double sigma1 = g + (3 * theta / 2 - 27 * Math.Pow(theta, 3) / 32) * Math.Sin(2 * g) + (21 * Math.Pow(theta, 2) / 16 - 55 * Math.Pow(theta, 4) / 32) * Math.Sin(4 * g) + (151 * Math.Pow(theta, 3) / 96) * Math.Sin(6 * g);
            // Recomputed from c2; its value equals |e|.
            e = Math.Sqrt(c2);

            // Here n = e²/(1 − e²), so C1 uses that ratio rather than e² as Cn does in ForwardUtm.
            double C1 = n * Math.Cos(sigma1) * Math.Cos(sigma1);
            double T1 = Math.Tan(sigma1) * Math.Tan(sigma1);
            double N1 = a / Math.Sqrt(1 - e * e * Math.Sin(sigma1) * Math.Sin(sigma1));
            double R1 = a * (1 - c2) / (Math.Sqrt(Math.Pow((1 - e * e * Math.Sin(sigma1) * Math.Sin(sigma1)), 3)));
            // D = x/(N1·k0), the easting at true scale as a fraction of N1.
            double D = x / (N1 * k0);

            double lat = sigma1 - (N1 * Math.Tan(sigma1) / R1) * (D * D / 2 -
                (5 + 3 * T1 + 10 * C1 - 4 * C1 * C1 - 9 * n) * D * D * D * D / 24 +
                (61 + 90 * T1 + 298 * C1 + 45 * T1 * T1 - 252 * n - 3 * C1 * C1) * D * D * D * D * D * D / 720);

            // Longitude is l0 plus the odd-power series divided by cos(sigma1). Both values are
            // returned in degrees as (lat, lon).
            double lon = l0a + (D - (1 + 2 * T1 + C1) * D * D * D / 6 + (5 - 2 * C1 + 28 * T1 - 3 * C1 * C1 + 8 * n + 24 * T1 * T1) * D * D * D * D * D / 120) / Math.Cos(sigma1);
            return Tuple.Create(RadToDegree(lat), RadToDegree(lon));
        }
        //==============================================================================
        public LatLon backwardProject(projXY pxy, Projection prj)
        {
            // Ignore lots of forward and backward errors for supported projections
            double UsFt = prj.LinearUnit;
            // Coordinates and false offsets are multiplied by LinearUnit before InverseUtm, the
            // inverse of ForwardProject's division; for example, LinearUnit 2 and fx 10 pass 20.
            LatLon ll = new LatLon(0, 0);
            (double lt, double ln) = InverseUtm(Datum.a, Datum.e, prj.LatOrigin, prj.LonOrigin, prj.ScaleFactor, pxy.fx*UsFt, pxy.fy*UsFt, prj.FalseEasting*UsFt, prj.FalseNorthing*UsFt);
            // Stores the projection's origin longitude so a later getGridScaleFactor uses this
            // meridian.
            CentralMeridian = prj.LonOrigin;
            ll.lat = lt;
            ll.lon = ln;
            return ll;
        }
        public LatLon backwardProject1(projXY pxy, int z, bool North)
        {
            fromZone(z);        //1st set the zone
            setZone();          // based on the zone, set the central merdian
            return new LatLon(0, 0);
        }

        public static double DegToRad(double d)
        { return d * Math.PI / 180.0; }

        public static double RadToDeg(double r)
        { return 180.0 * r / Math.PI; }

        /// <summary>
        /// Adds minutes and seconds to degrees, so 10, 30, 36 gives 10.51. With negative degrees
        /// they are still added: −10, 30, 0 gives −9.5.
        /// </summary>
        public static double DMS2Deg(double d, double m, double s)
        { return d + m / 60.0 + s / 3600.0; }
    }
}
