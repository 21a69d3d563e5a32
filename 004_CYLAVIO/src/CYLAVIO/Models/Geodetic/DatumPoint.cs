namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    /// Control point of a georeference: its source position (x, y) and its target position
    /// (imgX, imgY), with the residual left after the fit.
    /// </summary>
    public class DatumPoint
    {
        public int id;
        public string Name;
        public double x, y, imgX, imgY, Z, M;
        public double screenX, screenY;
        public double Residual;
        public bool IsActive;
        public bool loaded;

        public DatumPoint() { }

        public DatumPoint(int id, double x, double y, double imgX, double imgY, bool isActive)
            : this(id.ToString(), x, y, imgX, imgY, isActive)
        {
            this.id = id;
        }

        public DatumPoint(string name, double x, double y, double imgX, double imgY, bool isActive)
        {
            int.TryParse(name, out id);
            Name = name;
            this.x = x; this.y = y; this.imgX = imgX; this.imgY = imgY;
            IsActive = isActive;
        }

        // Surveyed point: number, northing, easting, measure, height.
        public DatumPoint(int id, double n, double e, double m, double z)
        {
            this.id = id;
            Name = id.ToString();
            y = n; x = e; M = m; Z = z;
            IsActive = true;
        }

        public int GCPnumber { get => id; set => id = value; }
        public double SourceX { get => x; set => x = value; }
        public double SourceY { get => y; set => y = value; }
        public double TargetX { get => imgX; set => imgX = value; }
        public double TargetY { get => imgY; set => imgY = value; }
        public double Longitude { get => x; set => x = value; }
        public double Latitude { get => y; set => y = value; }
        public double TrueLong { get => imgX; set => imgX = value; }
        public double TrueLat { get => imgY; set => imgY = value; }
    }
}
