/*
 * A point with elevation and slope. Subtraction keeps the left cell's x and y, takes the
 * difference of the z values, and leaves slope at zero.
 */
namespace CYLAVIO.Models.Raster
{
    public class cell
    {
        public cell()
        {
            this.z = 0;
        }
        public cell(double X, double Y, double Z)
        {
            this.x = X;
            this.y = Y;
            this.z = Z;
        }

        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
        public double slope { get; set; }

        public static cell operator -(cell cell1, cell cell2) {
            return new cell(cell1.x, cell1.y, cell1.z - cell2.z);
        }
    }
}
