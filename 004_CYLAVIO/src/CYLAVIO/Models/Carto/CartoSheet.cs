using Teigha.Geometry;

namespace CYLAVIO.Models.Carto
{
    /// <summary>Sheet of an atlas grid: its outline and the colour index it is drawn with.</summary>
    public class CartoSheet
    {
        public Point3dCollection basePolyline = new Point3dCollection();
        public int colorIndex;
        public double X;
        public double Y;
    }
}
