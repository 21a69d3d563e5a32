/*
 * Holds a heading and the minimum and maximum values of a continuous legend, all set by the
 * constructor.
 */
namespace CYLAVIO.Models.Raster
{
    public class GradientLegend
    {
        public GradientLegend(string heading, double min, double max)
        {
            this.heading = heading;
            this.minValue = min;
            this.maxValue = max;
        }

        public string heading { get; set; }
        public double minValue { get; set; }
        public double maxValue { get; set; }
    }
}
