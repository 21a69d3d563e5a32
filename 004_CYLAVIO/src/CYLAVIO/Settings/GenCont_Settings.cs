/*
 * Shared, mutable settings for contour generation and contour labelling, held in static fields so
 * every command in the process reads and writes the same values. The fields without initializers
 * start at zero or false until a caller assigns them.
 */
namespace CYLAVIO.Settings
{
    public static class GenCont_Settings
    {
        public static (string Name, double EngLT, double EngRB) selTin = ("", 0.00, 0.00);
        public static string Placement = "CYLAVIO_CONT_LABEL";
        public static int NodeCount = 2;
        public static double Threshold = 0.2;
        public static bool labelContours;


        public static double labelInterval;
        public static double zFactor;
        public static double baseContour;
        public static double contourInterval;
    }

    public static class ContLabel_Settings
    {
        public static string IndexLayer = "INDEX_CONTOURS";
        public static string InterLayer = "INDEX_CONTOURS";
        public static string Placement = "CYLAVIO_CONT_LABEL";
        public static int NodeCount = 2;
        public static double Threshold = 0.2;
        public static bool InterContours = false;



    }
}
