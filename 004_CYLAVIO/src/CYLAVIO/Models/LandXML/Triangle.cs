/*
 * Holds one triangle as three LandXmlPoint corners plus integer properties R, G, B and ID, a list
 * nIDs and a Name, and reports the lowest and highest Z among its corners.
 */
using System.Collections.Generic;

namespace CYLAVIO.Models.LandXML
{
    public class Triangle
    {
        /// <summary>
        /// R, G and B arrive as strings and go through int.Parse, which throws on text that is not
        /// an integer.
        /// </summary>
        public Triangle (LandXmlPoint p1, LandXmlPoint p2, LandXmlPoint p3, string R, string G, string B)
        {
            this.p1 = p1;
            this.p2 = p2;
            this.p3 = p3;
            this.R = int.Parse(R);
            this.G = int.Parse(G);
            this.B = int.Parse(B);
            this.nIDs = new List<int>();
        }
        /// <summary>
        /// Without those arguments R, G and B are each set to 255.
        /// </summary>
        public Triangle(LandXmlPoint p1, LandXmlPoint p2, LandXmlPoint p3)
        {
            this.p1 = p1;
            this.p2 = p2;
            this.p3 = p3;
            this.R = 255;
            this.G = 255;
            this.B = 255;
            this.nIDs = new List<int>();
        }

        public LandXmlPoint p1 { get; set; }
        public LandXmlPoint p2 { get; set; }
        public LandXmlPoint p3 { get; set; }

        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public int ID { get; set; }
        public List<int> nIDs { get; set; }

        /// <summary>
        /// Corner Z values 4, 2 and 7 give 2 here and 7 from getMaxZ.
        /// </summary>
        public double getMinZ() => System.Math.Min(p1.Z, System.Math.Min(p2.Z, p3.Z));
        public double getMaxZ() => System.Math.Max(p1.Z, System.Math.Max(p2.Z, p3.Z));
        public string Name { get; set; }
    }
}
