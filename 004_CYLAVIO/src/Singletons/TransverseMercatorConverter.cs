using System;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class TransverseMercatorConverter
    {
        // Geodetic latitude, longitude (degrees) and height on the ellipsoid to earth-centred X, Y, Z.
        internal static CartesianPoint ToCartesian(LatLon position, Ellipsoid ellipsoid)
        {
            double lat = position.lat * Math.PI / 180, lon = position.lon * Math.PI / 180, e2 = ellipsoid.e * ellipsoid.e;
            double n = ellipsoid.a / Math.Sqrt(1 - e2 * Math.Sin(lat) * Math.Sin(lat));
            return new CartesianPoint((n + position.Height) * Math.Cos(lat) * Math.Cos(lon), (n + position.Height) * Math.Cos(lat) * Math.Sin(lon), (n * (1 - e2) + position.Height) * Math.Sin(lat));
        }
        // Earth-centred X, Y, Z back to latitude, longitude (degrees) and height, iterating on the latitude.
        internal static LatLon ToGeodetic(CartesianPoint point, Ellipsoid ellipsoid)
        {
            double e2 = ellipsoid.e * ellipsoid.e, p = Math.Sqrt(point.X * point.X + point.Y * point.Y);
            double lat = Math.Atan2(point.Z, p * (1 - e2)), n = ellipsoid.a;
            for (int i = 0; i < 10; i++)
            {
                n = ellipsoid.a / Math.Sqrt(1 - e2 * Math.Sin(lat) * Math.Sin(lat));
                lat = Math.Atan2(point.Z + e2 * n * Math.Sin(lat), p);
            }
            double height = Math.Abs(Math.Cos(lat)) > 1e-12 ? p / Math.Cos(lat) - n : Math.Abs(point.Z) - n * (1 - e2);
            return new LatLon(lat * 180 / Math.PI, Math.Atan2(point.Y, point.X) * 180 / Math.PI, height);
        }
    }
}
