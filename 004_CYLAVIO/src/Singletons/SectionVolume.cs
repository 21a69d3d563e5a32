/*
 * Holds one elevation's two-dimensional area and volume as plain mutable numbers.
 */
namespace Singletons
{
    class SectionVolume
    {
        double elevationValue;
        double area2d;
        double vol;

        /// <summary>
        /// Stores the values through the properties, which accept any double, including negative or
        /// NaN.
        /// </summary>
        public SectionVolume(double elevation, double area, double volume)
        {

            this.elevation = elevation;
            Area2d = area;
            Volume = volume;
        }
        public double elevation { get { return elevationValue; } set { elevationValue = value;} }
        public double Area2d { get { return area2d; } set => area2d = value; }
        public double Volume { get { return vol; } set => vol = value; }
    }
}
