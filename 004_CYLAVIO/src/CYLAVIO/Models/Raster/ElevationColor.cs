namespace CYLAVIO.Models.Raster
{
    public class ElevationColor
    {
        public ElevationColor() { }
        public byte R { get; set; }        
        public byte G { get; set; }      
        public byte B { get; set; }       
        /// <summary>
        /// Pairs one RGB colour with the elevation it represents on a colour ramp.
        /// </summary>
        public double Elevation { get; set; } 

        /// <summary>
        /// The colour of an elevation on a ramp from blue at minZ to red at maxZ; elevations outside
        /// the range take the colour of its nearer end.
        /// </summary>
        public static ElevationColor withValues(double minZ, double maxZ, double z)
        {
            double t = maxZ > minZ ? (z - minZ) / (maxZ - minZ) : 0.0;
            t = System.Math.Max(0.0, System.Math.Min(1.0, t));
            return new ElevationColor { R = (byte)System.Math.Round(255 * t), G = 0, B = (byte)System.Math.Round(255 * (1 - t)), Elevation = z };
        }
    }
}
