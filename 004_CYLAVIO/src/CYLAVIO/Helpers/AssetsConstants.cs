namespace CYLAVIO.Assets
{
    /// <summary>
    /// Names the CRS footer reads by: the drawing record holding the CRS and the separator of
    /// its fields.
    /// </summary>
    public static class Constants
    {
        public const char byCharacter = ',';
        public const string sysvarType = "CURRENT";

        public static class SPV
        {
            public const string Crs = "CYLAVIO_CRS";
        }
    }
}
