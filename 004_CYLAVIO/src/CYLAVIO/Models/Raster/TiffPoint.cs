using CYLAVIO.Models.PointGroup;
using NetTopologySuite.Geometries;

namespace CYLAVIO.Models.Raster
{
    /// <summary>
    /// Cell of a raster as a point: position X, Y (Lon and Lat when the raster is geographic), the
    /// cell value Z, and the cell's column (XGrid) and row (YGrid).
    /// </summary>
    public class TiffPoint
    {
        public double X;
        public double Y;
        public double Z;
        public int XGrid;
        public int YGrid;
        public bool IsBoundary;
        public int Id;
        public string _raster_fileName;
        public int _raster_index;

        public TiffPoint(double x, double y, double z) { X = x; Y = y; Z = z; }

        public TiffPoint(Coordinate c, bool isBoundary, int id) : this(c.X, c.Y, c.Z)
        {
            IsBoundary = isBoundary;
            Id = id;
        }

        public double Lon => X;
        public double Lat => Y;

        public void SetZ(double z) => Z = z;
        public void SetXGrid(int x) => XGrid = x;
        public void SetYGrid(int y) => YGrid = y;

        public CogoPoint ToCogoPoint() => new CogoPoint(X, Y, Z);
    }
}
