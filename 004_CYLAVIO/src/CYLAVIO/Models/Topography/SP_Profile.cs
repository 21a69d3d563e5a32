using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace CYLAVIO.Models.Topography
{
    public class LabelPair
    {
        public LabelPair(double RD, double elevation)
        {
            this.elevation = elevation;
            this.RD = RD;
        }
        // A pair with its label text (the section labels of XSection.setLabelPairsParallel).
        public LabelPair(string label, double RD, double elevation) : this(RD, elevation)
        {
            this.label = label;
        }
        public double RD { get; set; }
        public double elevation { get; set; }
        public string label { get; set; }
    }

    public class SP_Profile
    {
        public SP_Profile() { }
        /// <summary>
        /// Creates a new SP_Profile with specified properties.
        /// </summary>
        public SP_Profile(string name, string description, double baseElevation, double hS, double vS, Point3d origin, Point2dCollection data)
        {
            Name = name;
            Description = description;
            double vS1 = vS;
            double hS1 = hS;
            this.baseElevation = baseElevation;
            this.HS = hS1;
            this.VS = vS1;
            // Only X and Y of the origin are kept, and Z is dropped.
            this.origin = new Point2d(origin[0], origin[1]);
            this.data = new Point2dCollection(data);
            LabelPairs = new List<LabelPair>();
            this.data = data;
        }
     
        // Public properties
        public string Name { get; set; }
        public string Description { get; set; }
        public double baseElevation { get; set; }
        public double HS { get; set; }
        public double VS { get; set; }
        public Point2d origin { get; set; }
        public double Length { get; set; }
        public double Height { get; set; }
        public double profileLength { get; set; }
        public double minElevation { get; set; }
        public double maxElevation { get; set; }
        public List<offElv> offElvs { get; set; }

        public List<LabelPair> LabelPairs { get; set; }
        /// <summary>
        /// List of offset/elevation table (for rendering labels)
        /// </summary>
        public Point2dCollection data { get; set; }

        void interpolateCorona(double interval)
        {
            // The loop needs a positive interval. With zero or a negative interval the position
            // never passes profileLength and the loop does not end.
            var samples = new List<offElv>();
            double position;

            // Samples run from 0 in steps of interval. For example, profileLength 10 and interval
            // 4 give 0, 4 and 8, and the end point 10 is then added below.
            for (position = 0; position <= profileLength; position += interval)
            {
                double elevation = InterpolateElevation(position);
                samples.Add(new offElv(position, elevation));
            }
            // Add length of the profile
            position = InterpolateElevation(profileLength);
            // The end sample is always appended, so when profileLength is an exact multiple of
            // interval the last offset appears twice.
            samples.Add(new offElv(profileLength, position));
            offElvs.Clear();
            offElvs.AddRange(samples);
        }
        /// <summary>
        /// Lineair interpoleer offset/elevation pairs (based on RD)
        /// </summary>
        public double InterpolateElevation(double targetRD)
        {
            var Elevations = this.offElvs;
            // The samples are sorted on every call, so the list may be kept in any order.
            var sorted = Elevations.OrderBy(p => p.offset).ToList();

            offElv lowerPair = null;
            offElv upperPair = null;
            double ratio;
            double elevation;
            foreach (var pair in sorted)
            {
                // Both tests can match the same pair. When targetRD equals an offset, lower and
                // upper are that pair, and its elevation is returned unchanged.
                if (pair.offset <= targetRD)
                {
                    lowerPair = pair;
                }
                if (pair.offset >= targetRD)
                {
                    upperPair = pair;
                    break;
                }
            }
            // Before the first offset, the first elevation is held. With an empty list, First
            // throws InvalidOperationException.
            if (lowerPair == null) return sorted.First().elev;
            // Past the last offset, the last elevation is held.
            if (upperPair == null) return sorted.Last().elev;
            // Lineair interpoleer de waardes
            ratio = (targetRD - lowerPair.offset) / (upperPair.offset - lowerPair.offset);
            // Equal offsets give 0/0 here, so the lower elevation is used.
            if (double.IsNaN(ratio)) ratio = 0;
            elevation = lowerPair.elev + ratio * (upperPair.elev - lowerPair.elev);
            return elevation;
        }


    }
    public class offElv
    {
        public offElv(double offset, double elev)
        {
            this.offset = offset;
            this.elev = elev;
        }
        /// <summary>
        /// E offset(position) from the profile
        /// </summary>
        public double offset { get; set; }
        /// <summary>
        /// Elevation at offset
        /// </summary>
        public double elev { get; set; }
        /// <summary>
        /// RD coördination based on poly3D
        /// </summary>
        public double Rd { get; set; }
        public double x { get; set; }
        public double y { get; set; }
        /// <summary>
        ///Object Snap code (O,X)
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// The defined elevation/ verhoog
        /// </summary>
        public double designC { get; set; }
        /// <summary>
        /// User defined elevation (string)
        /// </summary>
        public string txtElevation { get; set; }
        /// <summary>
        /// Object ID of the added object (text or line)
        /// </summary>
        public string PID { get; set; }
        public void setXY(double x, double y)
        {
            this.x = x; this.y = y;
        }
    }

    /// <summary>Names of the profile style kinds the section commands look up.</summary>
    public static class SPH_Profile
    {
        public static class XSECProfileType
        {
            public static string SurfaceProfile = "SurfaceProfile";
        }
    }
}
