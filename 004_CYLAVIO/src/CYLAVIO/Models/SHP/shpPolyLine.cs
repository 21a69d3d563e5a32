/*
 * Carries one polyline feature for drawing: its vertices, an attribute value, an elevation, and
 * label and layer settings. The vertex constructor sets the first three, and everything else keeps
 * its default until a caller assigns it.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Singletons;

namespace CYLAVIO.Models.SHP
{
    public partial class shpPolyLine : IDisposable
    {
        public shpPolyLine(Point3dCollection vertices, string fieldValue)
        {
            this.vertices = vertices;
            this.fieldValue = fieldValue;
            // The elevation comes from ResourceConstants under a fixed key, not from the Z values
            // of the vertices.
            this.elevation = ResourceConstants.ReadDouble(160632);
        }

        public shpPolyLine() 
        {
        }

        public string fieldValue { get; set; }
        public double elevation { get; set; }
        public Point3d centroid { get; set; }
        public string label { get; set; }

        public Point3dCollection vertices { get; set; }

        public double labelTextHeight { get; set;}
        public bool placeLabel { get; set; }
        public string featureLayer { get; set; }
        public string labelLayer { get; set; }

        /// <summary>The polyline holds plain values only, so there is nothing to free.</summary>
        public void Dispose() { }
    }
}
