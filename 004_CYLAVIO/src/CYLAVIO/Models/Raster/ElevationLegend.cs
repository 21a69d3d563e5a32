using System.Collections.Generic;

namespace CYLAVIO.Models.Raster
{
    public class ElevationLegend
    {
        public ElevationLegend() { }
        /// <summary>
        /// Only this constructor creates the item list; after the parameterless one it stays null.
        /// </summary>
        public ElevationLegend(string heading) 
        {
            this.legendItems = new List<ElevationLegendItem>();
            this.heading = heading;
        }

        public string heading { get; set; }     
        public int NumOfClasses { get; set; }
        public List<ElevationLegendItem> legendItems { get; set; }
    }
}
