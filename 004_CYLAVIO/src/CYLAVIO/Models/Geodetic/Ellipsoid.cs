using System;

namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    /// Reference ellipsoid: semi-major axis a, semi-minor axis b, flattening f, first eccentricity e
    /// and second eccentricity squared e2.
    /// </summary>
    public partial class Ellipsoid
    {
        public enum Models { WGS84, GRS80 }

        // Name of the WGS84 frame, given to new TRF(...).
        public const string projWGS84 = "WGS84";

        public double a;
        public double b;
        public double f;
        public double e;
        public double e2;
        public bool south;

        public Ellipsoid() { }

        // Callers pass either the semi-minor axis or the inverse flattening as second value: a value
        // above a / 2 is an axis, a smaller one the inverse flattening.
        public Ellipsoid(double a, double second) : this(a, second, false) { }

        public Ellipsoid(double a, double second, bool south)
        {
            this.a = a;
            this.south = south;
            b = second > a / 2 ? second : a * (1 - 1 / second);
            f = (a - b) / a;
            e = Math.Sqrt(1 - b * b / (a * a));
            e2 = (a * a - b * b) / (b * b);
        }

        public Ellipsoid(Models model) : this(6378137.0, model == Models.GRS80 ? 298.257222101 : 298.257223563) { }

        public static Ellipsoid GetGRS80() => new Ellipsoid(Models.GRS80);

        public static Ellipsoid getEllpsoidFromNumber(double a, double b) => new Ellipsoid(a, b);
    }
}
