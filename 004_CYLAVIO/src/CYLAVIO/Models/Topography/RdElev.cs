/*
 * Pairs an elevation value with its offset; the constructor leaves x and y at zero.
 */
namespace CYLAVIO.Models.Topography
{
    public class RdElev
    {
        public RdElev(double offset, double elev)
        {
            this.Offset = offset;
            this.Elevation = elev;
        }

        public double Offset { get; set; }

        public double Elevation { get; set; }

        public double x { get; set; }

        public double y { get; set; }

        /// <summary>
        /// Assigns both coordinates at once, after construction.
        /// </summary>
        public void setXY(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
