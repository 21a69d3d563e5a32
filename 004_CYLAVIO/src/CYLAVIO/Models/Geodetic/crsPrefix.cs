namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    /// Projection method names that Projection.getProjSys returns, and the prefixes of the CRS
    /// entries kept in the drawing's xdata (each entry reads "PREFIX-value").
    /// </summary>
    public static class crsPrefix
    {
        public const string UTM = "UTM";
        public const string TRANSVERSE = "Transverse_Mercator";
        public const string LAMBERT = "Lambert_Conformal_Conic";
        public const string STEREO = "Oblique_Stereographic";
        public const string CSYS = "CSYS-";
        public const string CODE = "CODE-";
        public const string NAME = "NAME-";
        public const string WKT = "WKT-";
    }
}
