namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    /// The parameters of a conic projection as LambertConformalConic reads them: angles in degrees,
    /// offsets in the grid's units.
    /// </summary>
    internal class ProjectionParameters
    {
        public double LatitudeOfOrigin;
        public double CentralMeridian;
        public double ScaleFactor;
        public double FalseEasting;
        public double FalseNorthing;
    }
}
