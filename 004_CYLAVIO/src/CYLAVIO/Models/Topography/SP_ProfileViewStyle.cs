/*
 * Holds grid spacing, label and layer settings for a profile view: the constructor stores the
 * three intervals and a label count that defaults to 2, then fills in the remaining fixed
 * defaults.
 */
using CYLAVIO;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;

namespace CYLAVIO.Models.Topography
{
    public class SP_ProfileViewStyle
    {
        public SP_ProfileViewStyle(double HorizgridInterval, double verticalGridInterval, double LabelInterval, int LabelNOD = 2 )
        {
            HGridInterval = HorizgridInterval;
            VGridInterval = verticalGridInterval;
            this.LabelInterval = LabelInterval;
            labelNOD = LabelNOD;
            // These four values are not constructor arguments; callers can change them through the
            // public setters after construction.
            MajorTL = 10;
            MinorTL = 5;
            LyrGridLines = "ProfileView_Gridlines";
            LyrTextLayer = "ProfileView_gridtext";
        }
        public double HGridInterval { get; set; }              // Horizontal gridline spacing
        public double VGridInterval { get; set; }              // Vertical gridline spacing
        public double LabelInterval { get; set; }              // Interval for horizontal labels
        public int labelNOD { get; set; }

        public double MajorTL { get; set; }
        public double MinorTL { get; set; }
        public string LyrGridLines { get; set; }
        public string LyrTextLayer { get; set; }
    }
}
