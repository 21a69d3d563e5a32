/*
 * Holds a named geographic position set at construction, plus separate X, Y, Z coordinates that
 * two methods turn into a Teigha Point3d.
 */
namespace Singletons
{
    internal class GeoLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Height { get; set; }
        public string name { get; set; }

        /// <summary>
        /// The constructor leaves X, Y and Z at zero, and both conversion methods read these
        /// fields, not Latitude, Longitude or Height.
        /// </summary>
        public double X;
        public double Y;
        public double Z;
        private Teigha.Geometry.Point3d _firstPoint;
        private Teigha.Geometry.Point3d _lastPoint;
        private Teigha.Geometry.Point3d _secondPoint;
        private string _label;
        private double? _elevation;

        public GeoLocation(double latitude, double longitude, double height, string locationName)
        {
            Latitude = latitude;
            Longitude = longitude;
            Height = height;
            name = locationName;
        }
        public Teigha.Geometry.Point3d ToPoint3d()
        {
            // Unlike BuildPoint3d, this also keeps the returned point in _lastPoint.
            _lastPoint = new Teigha.Geometry.Point3d(X, Y, Z);
            return _lastPoint;
        }
        public Teigha.Geometry.Point3d BuildPoint3d()
        {
            return new Teigha.Geometry.Point3d(X, Y,
                Z);
        }
    }
}
