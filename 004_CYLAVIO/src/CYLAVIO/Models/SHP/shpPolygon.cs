/*
 * Carries one polygon feature for drawing: an outer ring, optional hole rings, an attribute value,
 * an elevation, and label, hatch and layer settings. The ring constructor sets the outer ring, the
 * value and the elevation, and every other property keeps its default until a caller assigns it.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Singletons;

namespace CYLAVIO.Models.SHP
{
    public partial class shpPolygon : IDisposable
    {
        public shpPolygon(Point3dCollection outer, string fieldValue)
        {
            this.outer = outer;
            this.fieldValue = fieldValue;
            // The elevation comes from ResourceConstants under a fixed key that differs from the
            // polyline's key.
            this.elevation = ResourceConstants.ReadDouble(160560);
        }

        /// <summary>
        /// This leaves outer and holes null, so the caller must fill in every property.
        /// </summary>
        public shpPolygon() 
        {
        }

        public string fieldValue { get; set; }
        public double elevation { get; set; }
        public Point3d centroid { get; set; }

        public Point3dCollection outer { get; set; }
        /// <summary>
        /// Each entry is one ring inside outer, and the list is null after either constructor
        /// unless a caller sets it.
        /// </summary>
        public List<Point3dCollection> holes { get; set; }
        public bool isMultipart { get; set; }
        public string label { get; set; }
        public double labelTextHeight { get; set; }
        public bool placeLabel { get; set; }
        public bool toBeHatched { get; set; }
        public string featureLayer { get; set; }
        public string hatchName { get; set; }
        public double hatchAngle { get; set; }
        public double hatcScale { get; set; }
        public string labelLayer { get; set; }
        public bool placeCentroid { get; set; }
        public bool drawPolygon { get; set; }

        /// <summary>The feature layer under the name the shape importer uses.</summary>
        public string layer_name { get => featureLayer; set => featureLayer = value; }

        /// <summary>The polygon holds plain values only, so there is nothing to free.</summary>
        public void Dispose() { }
    }
}
