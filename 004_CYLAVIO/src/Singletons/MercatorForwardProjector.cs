using System;

namespace Singletons
{
    internal static class MercatorForwardProjector
    {
        /// <summary>
        /// Mercator on the ellipsoid (a, e) with its scale true at latitude latTs: the grid point of
        /// the latitude and longitude (radians) about the central meridian lon0, moved by the false
        /// easting x0 and northing y0.
        /// </summary>
        internal static (double, double) LatLonToXY(double lat, double lon, double x0, double y0, double a, double e, double lon0, double latTs)
        {
            double k = Math.Cos(latTs) / Math.Sqrt(1 - e * e * Math.Sin(latTs) * Math.Sin(latTs));
            double es = e * Math.Sin(lat);
            double x = x0 + a * k * (lon - lon0);
            double y = y0 + a * k * Math.Log(Math.Tan(Math.PI / 4 + lat / 2) * Math.Pow((1 - es) / (1 + es), e / 2));
            return (x, y);
        }
    }
}
