namespace CYLAVIO
{
    /// <summary>
    /// Where the drawing keeps its coordinate system: the dictionary and entries of the named
    /// objects dictionary, and the position of each field in the record, which SaveCRSinDWG
    /// writes in this order and the readers index by.
    /// </summary>
    public static class Constants
    {
        public static class Dictionary
        {
            public const string Name = "CYLAVIO_CRS";
            public const string Key = "CURRENT";
            public const string TargetKey = "TARGET";
        }

        public static class ResultBuffer
        {
            public const int Country = 0;
            public const int CRSCode = 1;
            public const int CRSName = 2;
            public const int Wkt = 3;
            public const int CRSMPU = 4;
            public const string EPSGPrefix = "EPSG";
        }

        public static class Commands
        {
            // Run after the record is stored, so the drawing is redrawn with the new settings.
            public const string Elaborazione = "REGEN";
        }

        // Put before the messages the commands write when they stop on an error.
        public const string ERRORTAG = "\nError: ";
    }
}
