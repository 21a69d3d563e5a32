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

        public CartoSheet() { }

        /// <summary>A numbered sheet with the outline's corners, its width and its centre.</summary>
        public CartoSheet(string sheetID, Teigha.DatabaseServices.Polyline pl)
        {
            for (int i = 0; i < pl.NumberOfVertices; i++)
                basePolyline.Add(pl.GetPoint3dAt(i));
            SheetNumber = System.Convert.ToInt32(sheetID);
            Teigha.DatabaseServices.Extents3d e = pl.GeometricExtents;
            Width = e.MaxPoint.X - e.MinPoint.X;
            Center = new Point3d((e.MinPoint.X + e.MaxPoint.X) / 2, (e.MinPoint.Y + e.MaxPoint.Y) / 2, 0);
        }

        public int SheetNumber { get; set; }
        public string sheetID { get; set; }
        public double Width { get; set; }
        public Point3d Center { get; set; }
        public string Handle { get; set; }
        public double Zoom { get; set; }
        public bool IsChecked { get; set; }
    }
}
