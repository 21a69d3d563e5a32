/*
 * Holds a topographic cross-section as a list of offset/elevation pairs, with its station,
 * extents, label pairs and drawing style. Each constructor starts it from a different input: a
 * ready pair list with cpDist, an XSECLINE, or a bare station value.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using static CYLAVIO.Models.Topography.XSection;

namespace CYLAVIO.Models.Topography
{
    public partial class XSection : IDisposable
    {
        public List<offElv> offElevPairs { get; set; }
        public double Offset { get; set; }
        public double length { get; set; }
        public double zRange { get; set; }
        public double minZ { get; set; }
        public double datumZ { get; set; }
        public double maxZ { get; set; }
        public double designC { get; set; }
        public XSECLINE xline { get; set; }
        public string name { get; set; }
        public List<LabelPair> LabelPairs;
        public double cpDist { get; set; }
        public double VertexX { get; set; }
        public double HorizontalX { get; set; }
        public ProfileStyle style { get; set; }
        public XSection() { }

        /// <summary>
        /// The list is kept as the same reference, not copied, so later changes the caller makes to
        /// it show here. Only this constructor creates LabelPairs.
        /// </summary>
        public XSection(List<offElv> offElePairs, double cpDist)
        {
            this.offElevPairs = offElePairs;
            this.cpDist = cpDist;
            this.LabelPairs = new List<LabelPair>();
        }

        public XSection(XSECLINE xl)
        {
            this.xline = xl;
            // The section's station is the chainage its line was made at.
            this.Offset = xl.chainage;
            offElevPairs = new List<offElv>();
        }

        /// <summary>
        /// Builds a section from just a station value, with no XSECLINE and an empty pair list to
        /// fill later.
        /// </summary>
        public XSection(double rd)
        {
            this.Offset = rd;
            offElevPairs = new List<offElv>();
        }
    }
}
