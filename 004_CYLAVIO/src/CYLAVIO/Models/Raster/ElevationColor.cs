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
    }
}
