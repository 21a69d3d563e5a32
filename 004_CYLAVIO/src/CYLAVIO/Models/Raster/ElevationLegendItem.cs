/*
 * Holds one legend class: an ID set by the constructor, a value range from minVal to maxVal, and
 * an integer colour value.
 */
namespace CYLAVIO.Models.Raster
{
    public class ElevationLegendItem
    {
        public ElevationLegendItem(int id)
        {
            this.ID = id;
        }

        public int ID { get; set; }                    
        public double minVal { get; set; }                
        public double maxVal { get; set; }             
        public int colorValue { get; set; }            
    }
}
