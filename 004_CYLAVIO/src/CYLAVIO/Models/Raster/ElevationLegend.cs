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

        /// <summary>
        /// The colour of each of the classes between minZ and maxZ, taken evenly along the colour
        /// list (its first colour for the lowest class, its last for the highest).
        /// </summary>
        public static List<int> generateColorsClasses(double minZ, double maxZ, int numOfClasses, List<int> colorList)
        {
            var colors = new List<int>();
            for (int i = 0; i < numOfClasses; i++)
                colors.Add(colorList[numOfClasses > 1 ? i * (colorList.Count - 1) / (numOfClasses - 1) : 0]);
            return colors;
        }

        /// <summary>
        /// The class of a face: the first interval whose upper bound reaches the face's mean
        /// elevation (the last class above them all).
        /// </summary>
        public static int getClass(Teigha.DatabaseServices.Face face, List<double> intervals)
        {
            double z = (face.GetVertexAt(0).Z + face.GetVertexAt(1).Z + face.GetVertexAt(2).Z) / 3.0;
            for (int i = 0; i < intervals.Count; i++)
                if (z <= intervals[i])
                    return i;
            return intervals.Count - 1;
        }
    }
}
