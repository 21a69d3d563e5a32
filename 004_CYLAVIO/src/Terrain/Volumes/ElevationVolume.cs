/*
 * Groups an elevation, height and volume, set by the constructor in that order.
 */
namespace Terrain.Volumes
{
    internal class ElevationVolume
    {
        /// <summary>
        /// Height, unlike elevation and volume, is accessed only through SetHeight and GetHeight.
        /// </summary>
        private double height;

        public double elevation { get; set; }
        public void SetHeight(double a)
        {
            height = a;
        }
        public double GetHeight()
        {
            return height;
        }
        public double Volume { get; set; }
        public ElevationVolume(double a, double b, double c)
        {
            elevation = a;
            SetHeight(b);
            Volume = c;
        }
    }
}
