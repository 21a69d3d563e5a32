/*
 * Converts between geographic latitude and longitude in degrees and stereographic easting and
 * northing by way of a conformal sphere. forwardProject and backwardProject take every parameter
 * (origin, scale factor, ellipsoid axes, false offsets) from the Projection argument and rebuild
 * the same sphere constants on every call, so they undo each other only when given the same
 * Projection. getGridScaleFactor first inverts a grid point with backwardProject, then evaluates
 * the point scale using the ellipsoid and angles stored by the constructor, taking only the scale
 * factor from the Projection.
 */
using System;

/*
* Documentation
* Convert Stererographic projection coordinates to geographic
* and geographic to Stereographic 
*/

namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    ///  Stereographic
    /// </summary>
    public class StereoProj
    {
        private Ellipsoid m_ellipsoid;
        public double CentralMeridian;
        public double LongitudeOrigin;
        /// <summary>
        /// Both degree arguments are stored in radians; these fields and the ellipsoid are read
        /// only by getGridScaleFactor, not by either projection method.
        /// </summary>
        public StereoProj(Ellipsoid e, double cm, double lo)
        {
            m_ellipsoid = e;
            LongitudeOrigin = projectUTM.DegToRad(lo);
            CentralMeridian = projectUTM.DegToRad(cm);
        }
        /// <summary>
        /// Every angle formula and both converters in the class read this constant instead of
        /// Math.PI.
        /// </summary>
        public static double PI = 3.14159265358979;
        /// <summary>
        /// The constants are built first: w0 and rho0 give the radii of curvature at the origin
        /// latitude, R is the geometric mean radius, n and c map ellipsoid latitude onto the
        /// sphere, and chi0 is the origin's latitude on that sphere.
        /// </summary>
        public LatLon backwardProject(projXY pxy, Projection prj)
        {
            LatLon ll = new LatLon(PI / 2, 0);
            double lat0, lon0, k0, a, b, f, e, w0, rho0, R, n, s1, s2, w1, c, w2, sinChi0, chi0, g, h, i, j, chi, psi, lat, lon, lambda, prevLat, psiI, diff, tolerance;
            int x;
            lat0 = prj.getOriginLatitude() * PI / 180;
            lon0 = prj.getCentralMeridian() * PI / 180;
            k0 = prj.getScaleFactor();
            a = prj.getSemiMajorAxis();
            f = 1 / prj.getInverseFlattening();
            b = a * (1 - f);
            e = Math.Sqrt((a * a - b * b) / (a * a));
            w0 = Math.Sqrt(1 - e * e * Math.Sin(lat0) * Math.Sin(lat0));
            rho0 = a * (1 - e * e) / (w0 * w0 * w0);
            R = Math.Sqrt(rho0 * a / w0);
            n = e * e * Math.Cos(lat0) * Math.Cos(lat0) * Math.Cos(lat0) * Math.Cos(lat0) / (1 - e * e);
            n = Math.Sqrt(1 + n);
            s1 = (1 + Math.Sin(lat0)) / (1 - Math.Sin(lat0));
            s2 = (1 - e * Math.Sin(lat0)) / (1 + e * Math.Sin(lat0));
            w1 = Math.Exp(n * Math.Log(s1 * Math.Exp(e * Math.Log(s2))));
            // For an origin on the equator, s1 = s2 = w1 = 1, so c = n / n = 1, w2 = 1 and sinChi0
            // = 0, giving chi0 = 0.
            c = (n + Math.Sin(lat0)) * (1 - (w1 - 1) / (w1 + 1)) / ((n - Math.Sin(lat0)) * (1 + (w1 - 1) / (w1 + 1)));
            w2 = c * w1;
            sinChi0 = (w2 - 1) / (w2 + 1);
            // atan(s / sqrt(1 - s²)) equals asin(s), so chi0 lies strictly between -π/2 and π/2.
            chi0 = Math.Atan(sinChi0 / Math.Sqrt(1 - sinChi0 * sinChi0));
            g = 2 * R * k0 * Math.Tan(PI / 4 - chi0 / 2);
            h = 4 * R * k0 * Math.Tan(chi0) + g;

            double FN = prj.getFalseNorthing();
            double FE = prj.getFalseEasting();
            double EST = pxy.getEasting();
            double NOR = pxy.getNorthing();

            // i and j are angles built from the offsets of the point from the false origin; lambda
            // is the longitude on the sphere, and dividing its offset by n turns it back into
            // ellipsoid longitude.
            i = Math.Atan((EST - FE) / (h + (NOR - FN)));
            j = Math.Atan((EST - FE) / (g - (NOR - FN))) - i;
            lambda = j + 2 * i + lon0;
            lon = lon0 + (lambda - lon0) / n;
            chi = chi0 + 2 * Math.Atan((NOR - FN - (EST - FE) * Math.Tan(j / 2)) / (2 * R * k0));
            // psi is the isometric latitude on the ellipsoid, found by removing c and n from the
            // sphere latitude chi.
            psi = 0.5 * Math.Log((1 + Math.Sin(chi)) / (c * (1 - Math.Sin(chi)))) / n;

            // The spherical value seeds the Newton iteration below. The loop stops once a step
            // moves latitude by no more than 0.00001 arcseconds, because diff is measured in
            // arcseconds, or after 20 passes. Without convergence, the last estimate is returned.
            lat = 2 * Math.Atan(Math.Exp(psi)) - PI / 2;
            x = 0;
            tolerance = 0.00001;
            diff = 1;
            while ((diff > tolerance) && (x < 20))
            {
                x = x + 1;
                prevLat = lat;
                psiI = Math.Log(Math.Tan(lat / 2 + PI / 4) * Math.Exp(e / 2 * Math.Log((1 - e * Math.Sin(lat)) / (1 + e * Math.Sin(lat)))));
                lat = lat - (psiI - psi) * Math.Cos(lat) * (1 - e * e * Math.Sin(lat) * Math.Sin(lat)) / (1 - e * e);
                diff = Math.Abs(lat * 180 * 60 * 60 / PI - prevLat * 180 * 60 * 60 / PI);
            }
            // The initial values of ll are always overwritten here, and the result is in degrees.
            ll.lat = projectUTM.RadToDeg(lat);
            ll.lon = projectUTM.RadToDeg(lon);
            return ll;
        }

        public projXY forwardProject(LatLon ll, Projection prj)
        {
            projXY pxy = new projXY();
            double lat0, lon0, k0, a, b, f, e, w0, rho0, R, n, s1, s2, w1, c, w2, chi0, sa, sb, w, chi, lambda, B;
            double N, E;
            double lon = projectUTM.DegToRad(ll.lon);
            double lat = projectUTM.DegToRad(ll.lat);
            lat0 = prj.getOriginLatitude() * PI / 180;
            lon0 = prj.getCentralMeridian() * PI / 180;
            k0 = prj.getScaleFactor();
            a = prj.getSemiMajorAxis();
            f = 1 / prj.getInverseFlattening();
            b = a * (1 - f);
            e = Math.Sqrt((a * a - b * b) / (a * a));
            w0 = Math.Sqrt(1 - e * e * Math.Sin(lat0) * Math.Sin(lat0));
            rho0 = a * (1 - e * e) / (w0 * w0 * w0);
            R = Math.Sqrt(rho0 * a / w0);
            n = Math.Sqrt(1 + e * e * Math.Cos(lat0) * Math.Cos(lat0) * Math.Cos(lat0) * Math.Cos(lat0) / (1 - e * e));
            s1 = (1 + Math.Sin(lat0)) / (1 - Math.Sin(lat0));
            s2 = (1 - e * Math.Sin(lat0)) / (1 + e * Math.Sin(lat0));
            w1 = Math.Exp(n * Math.Log(s1 * Math.Exp(e * Math.Log(s2))));
            c = (n + Math.Sin(lat0)) * (1 - (w1 - 1) / (w1 + 1)) / ((n - Math.Sin(lat0)) * (1 + (w1 - 1) / (w1 + 1)));
            w2 = c * w1;
            chi0 = (w2 - 1) / (w2 + 1);
            chi0 = Math.Atan(chi0 / Math.Sqrt(1 - chi0 * chi0));
            // sa, sb and w repeat the origin formulas at the point latitude. A point at the origin
            // therefore gets chi = chi0.
            sa = (1 + Math.Sin(lat)) / (1 - Math.Sin(lat));
            sb = (1 - e * Math.Sin(lat)) / (1 + e * Math.Sin(lat));
            w = c * Math.Exp(n * Math.Log(sa * Math.Exp(e * Math.Log(sb))));
            chi = (w - 1) / (w + 1);
            chi = Math.Atan(chi / Math.Sqrt(1 - chi * chi));
            // At the origin, lambda = lon0 and B = 1 + sin²chi0 + cos²chi0 = 2, so E = 0 and N =
            // 0. The result is then just the false easting and false northing.
            lambda = n * (lon - lon0) + lon0;
            B = 1 + Math.Sin(chi) * Math.Sin(chi0) + Math.Cos(chi) * Math.Cos(chi0) * Math.Cos(lambda - lon0);
            E = 2 * R * k0 * Math.Cos(chi) * Math.Sin(lambda - lon0) / B;
            N = 2 * R * k0 * (Math.Sin(chi) * Math.Cos(chi0) - Math.Cos(chi) * Math.Sin(chi0) * Math.Cos(lambda - lon0)) / B;

            pxy.setEasting(E + prj.getFalseEasting());
            pxy.setNorthing(N + prj.getFalseNorthing());
            return pxy;
        }
        /// <summary>
        /// The value in LongitudeOrigin serves as the origin latitude and CentralMeridian as the
        /// origin longitude. At the origin point, chi = chi1, the denominator is 2, and the result
        /// reduces to k0.
        /// </summary>
        public double getGridScaleFactor(projXY pxy, Projection prj)
        {
            double lat0 = LongitudeOrigin;
            double lo = CentralMeridian;
            LatLon ll = backwardProject(pxy, prj);
            double lt = projectUTM.DegToRad(ll.lat);
            double l = projectUTM.DegToRad(ll.lon);
            double e = m_ellipsoid.e;
            double a = m_ellipsoid.a;
            double k0 = prj.getScaleFactor();
            // chi is the conformal latitude of the point, and chi1 is the conformal latitude of
            // the origin.
            double chi = 2 * Math.Atan(Math.Tan(PI / 4 + lt / 2) * Math.Pow((1 - e * Math.Sin(lt)) / (1 + e * Math.Sin(lt)), e / 2)) - PI / 2;
            // m is the prime-vertical radius times cos(lat), divided by a.
            double m = Math.Cos(lt) / Math.Sqrt(1 - e * e * Math.Sin(lt) * Math.Sin(lt));
            double chi1 = 2 * Math.Atan(Math.Tan(PI / 4 + lat0 / 2) * Math.Pow((1 - e * Math.Sin(lat0)) / (1 + e * Math.Sin(lat0)), e / 2)) - PI / 2;
            double m1 = Math.Cos(lat0) / Math.Sqrt(1 - e * e * Math.Sin(lat0) * Math.Sin(lat0));
            double s1 = 2 * a * k0 * m1 / (Math.Cos(chi1) * (1 + Math.Sin(chi1) * Math.Sin(chi) + Math.Cos(chi1) * Math.Cos(chi) * Math.Cos(l - lo)));
            return s1 * Math.Cos(chi) / (a * m);
        }

        /// <summary>
        /// Both converters use the class PI, so 180 degrees maps to PI. The projection methods call
        /// projectUTM's converters instead.
        /// </summary>
        public static double DegToRad(double d)
        {
            return d * PI / 180;
        }
        public static double RadToDeg(double r)
        {
            return 180 * r / PI;
        }
    }
}
