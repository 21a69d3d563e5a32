/*
 * Converts between geodetic latitude/longitude in radians and grid easting/northing using an
 * oblique conformal projection on an ellipsoid with semi-major axis a and eccentricity e. Latitude
 * is first mapped onto a conformal sphere whose longitude scale is _rb. That sphere is rotated by
 * _k so the origin lies on its equator, and a Mercator formula then gives northing. Forward and
 * Reverse recompute the constants inline rather than calling Core, and no state is kept between
 * calls.
 */
using System;

namespace CYLAVIO.Helpers
{
    public class SwissGrid
    {
        public SwissGrid()
        {
        }
        /// <summary>
        /// Returns the sphere radius _ra, the longitude scale _rb, the origin latitude on the
        /// sphere _k, and the offset _K0 that lets the origin keep that latitude. For e = 0 these
        /// reduce to _ra = a, _rb = 1, _k = latitudeOfOrigin and _K0 = 0.
        /// </summary>
        public static (double _ra, double _rb, double _k, double _K0) Core(double a, double e, double latitudeOfOrigin)
        {
            double _e2 = e * e;
            double _ra = a * Math.Sqrt(1 - _e2) / (1 - _e2 * Math.Sin(latitudeOfOrigin) * Math.Sin(latitudeOfOrigin));
            double _rb = Math.Sqrt(1 + _e2 / (1 - _e2) * Math.Pow(Math.Cos(latitudeOfOrigin), 4));
            double _k = Math.Asin(Math.Sin(latitudeOfOrigin) / _rb);
            double _K0 = Math.Log(Math.Tan(Math.PI / 4 + _k / 2)) - _rb * Math.Log(Math.Tan(Math.PI / 4 + latitudeOfOrigin / 2)) + _rb * e / 2 * Math.Log((1 + e * Math.Sin(latitudeOfOrigin)) / (1 - e * Math.Sin(latitudeOfOrigin)));

            return (_ra, _rb, _k, _K0);

        }

        public static Tuple<double, double> Forward(double phi, double lam, double falseEasting, double falseNorthing, double a, double e, double latitudeOfOrigin, double centralMeridian)
        {

            double _e2 = e * e;
            double _ra = a * Math.Sqrt(1 - _e2) / (1 - _e2 * Math.Sin(latitudeOfOrigin) * Math.Sin(latitudeOfOrigin));
            double _rb = Math.Sqrt(1 + _e2 / (1 - _e2) * Math.Pow(Math.Cos(latitudeOfOrigin), 4));
            double _k = Math.Asin(Math.Sin(latitudeOfOrigin) / _rb);
            double _K0 = Math.Log(Math.Tan(Math.PI / 4 + _k / 2)) - _rb * Math.Log(Math.Tan(Math.PI / 4 + latitudeOfOrigin / 2)) + _rb * e / 2 * Math.Log((1 + e * Math.Sin(latitudeOfOrigin)) / (1 - e * Math.Sin(latitudeOfOrigin)));

            // _S is the isometric latitude on the sphere, and the next line turns it back into a
            // spherical latitude. With e = 0 and phi equal to latitudeOfOrigin, _sphi comes out as
            // latitudeOfOrigin.
            double _S = _rb * Math.Log(Math.Tan(Math.PI / 4 + phi / 2)) - _rb * e / 2 * Math.Log((1 + e * Math.Sin(phi)) / (1 - e * Math.Sin(phi))) + _K0;
            double _sphi = 2 * (Math.Atan(Math.Exp(_S)) - Math.PI / 4);
            double _slon = _rb * (lam - centralMeridian);
            // _sgam and _sC are the longitude and latitude in the rotated system, whose equator
            // passes through the origin. At the origin both are 0, so the result is exactly
            // (falseEasting, falseNorthing).
            double _sgam = Math.Atan(Math.Sin(_slon) / (Math.Sin(_k) * Math.Tan(_sphi) + Math.Cos(_k) * Math.Cos(_slon)));
            double _sC = Math.Asin(Math.Cos(_k) * Math.Sin(_sphi) - Math.Sin(_k) * Math.Cos(_sphi) * Math.Cos(_slon));

            // Northing is the Mercator ordinate of _sC, and easting is the arc length along the
            // rotated equator.
            double _n = _ra / 2 * Math.Log((1 + Math.Sin(_sC)) / (1 - Math.Sin(_sC)));
            double _e = _ra * _sgam;
            double _actual_easting = falseEasting + _e;
            double _actual_northing = falseNorthing + _n;

            return new Tuple<double, double>(_actual_easting, _actual_northing);
        }
        /// <summary>
        /// Reverse projection: converts easting and northing, shifted by the false easting and false northing, back to latitude and longitude.
        /// </summary>
        public static Tuple<double, double> Reverse(
            double easting,
            double northing,
            double falseEasting,
            double falseNorthing,
            double a,
            double e,
            double latitudeOfOrigin,
            double centralMeridian)
        {

            double _e2 = e * e;
            double _ra = a * Math.Sqrt(1 - _e2) / (1 - _e2 * Math.Sin(latitudeOfOrigin) * Math.Sin(latitudeOfOrigin));
            double _rb = Math.Sqrt(1 + _e2 / (1 - _e2) * Math.Pow(Math.Cos(latitudeOfOrigin), 4));
            double _k = Math.Asin(Math.Sin(latitudeOfOrigin) / _rb);
            double _K0 = Math.Log(Math.Tan(Math.PI / 4 + _k / 2)) - _rb * Math.Log(Math.Tan(Math.PI / 4 + latitudeOfOrigin / 2)) + _rb * e / 2 * Math.Log((1 + e * Math.Sin(latitudeOfOrigin)) / (1 - e * Math.Sin(latitudeOfOrigin)));

            double _e = easting - falseEasting; // shifted easting coordinate
            double _n = northing - falseNorthing; // shifted northing coordinate
            // These four lines undo Forward's Mercator step and rotation, giving the spherical
            // latitude _sphi and the scaled longitude offset _slon.
            double _sgam = _e / _ra;
            double _sC = 2 * (Math.Atan(Math.Exp(_n / _ra)) - Math.PI / 4);
            double _sphi = Math.Asin(Math.Cos(_k) * Math.Sin(_sC) + Math.Sin(_k) * Math.Cos(_sC) * Math.Cos(_sgam));
            double _slon = Math.Atan(Math.Sin(_sgam) / (Math.Cos(_k) * Math.Cos(_sgam) - Math.Sin(_k) * Math.Tan(_sC)));

            double _lam = centralMeridian + _slon / _rb;
            double _phi = _sphi;

            // The ellipsoidal latitude is found by fixed-point iteration from _sphi, stopping once
            // successive values differ by less than 0.00001 radians. With e = 0, _t is 0 and the
            // first pass returns _sphi itself.
            double _tolerance = 0.00001;
            double _philn = 0;
            double _psi = 0;
            do
            {
                double _t = Math.Asin(e * Math.Sin(_phi));
                _psi = 1 / _rb * (Math.Log(Math.Tan(Math.PI / 4 + _sphi / 2)) - _K0) + e * Math.Log(Math.Tan(Math.PI / 4 + _t / 2));
                _philn = 2 * Math.Atan(Math.Exp(_psi)) - Math.PI / 2;
               
                if(Math.Abs(_phi - _philn) < _tolerance)
                { break; }

                _phi = _philn;
            } while (true);

            // Returns latitude first, then longitude, both in radians.
            return new Tuple<double, double>(_philn, _lam);
        }
        /// <summary>
        /// Converts radians to degrees; for example, Math.PI gives 180.
        /// </summary>
        private static double Deg(double x)
        {
            return x* 180 / Math.PI;
        }
    }
}
