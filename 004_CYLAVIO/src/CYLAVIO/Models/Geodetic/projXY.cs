namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    /// Point on a projection plane: X is the easting, Y the northing, Z the height. The other
    /// names the files use (x, fx, easting, E...) read and write the same three values.
    /// </summary>
    public partial class projXY
    {
        public double X;
        public double Y;
        public double Z;

        public projXY() { }

        public projXY(double x, double y) { X = x; Y = y; }

        public projXY(double x, double y, double z) { X = x; Y = y; Z = z; }

        public static projXY default_ => new projXY();

        public double x { get => X; set => X = value; }
        public double y { get => Y; set => Y = value; }
        public double fx { get => X; set => X = value; }
        public double fy { get => Y; set => Y = value; }
        public double easting { get => X; set => X = value; }
        public double northing { get => Y; set => Y = value; }
        public double E { get => X; set => X = value; }
        public double N { get => Y; set => Y = value; }
        public double Height { get => Z; set => Z = value; }

        public double getEasting() => X;
        public double getNorthing() => Y;
        public void setEasting(double value) => X = value;
        public void setNorthing(double value) => Y = value;

        // Height of the point above the ellipsoid, for the elevation scale factor R / (R + h).
        public double getR2() => Z;
    }
}
