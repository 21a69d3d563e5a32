namespace CYLAVIO.Models.PointGroup
{
    /// <summary>
    /// Survey point of a point group: Easting, Northing, Elevation, its number and description.
    /// The other names the files use (x, X0, Height, Descr, desc...) read and write the same values.
    /// </summary>
    public class CogoPoint
    {
        public CogoPoint() { }

        public CogoPoint(double x, double y, double z)
        {
            Easting = x;
            Northing = y;
            Elevation = z;
        }

        public double Easting { get; set; }
        public double Northing { get; set; }
        public double Elevation { get; set; }
        public string PointNumber { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public string Label { get; set; }
        public string CogoStyle { get; set; }
        public string Comment { get; set; }
        public string Job { get; set; }
        public string layer { get; set; }
        public int style { get; set; }
        public int no { get; set; }
        public bool IsSelected { get; set; }
        public bool IsInSelection { get; set; }

        public double x { get => Easting; set => Easting = value; }
        public double y { get => Northing; set => Northing = value; }
        public double z { get => Elevation; set => Elevation = value; }
        public double X0 { get => Easting; set => Easting = value; }
        public double Y0 { get => Northing; set => Northing = value; }
        public double Z { get => Elevation; set => Elevation = value; }
        public double Height { get => Elevation; set => Elevation = value; }
        public string Name { get => PointNumber; set => PointNumber = value; }
        public string ID { get => PointNumber; set => PointNumber = value; }
        public string Descr { get => Description; set => Description = value; }
        public string desc { get => Description; set => Description = value; }
        public string SurveyDescription { get => Description; set => Description = value; }
    }
}
