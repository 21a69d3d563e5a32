using System;
using CYLAVIO.Models;
using CYLAVIO.Models.ArcShapeFile;
using LanlaZa.EditorInput;

namespace Singletons
{
    /// <summary>
    /// The shapefile export window's model: the target file and shape type, the drawing's projection
    /// text and units, the objects picked, and which fields go into the table.
    /// </summary>
    public class ShapeExportModel
    {
        public ShapeExportModel(string wkt, UnitLANNODEX unit)
        {
            ProjectionText = wkt;
            Unit = unit;
        }

        public string ProjectionText { get; set; }
        public UnitLANNODEX Unit { get; set; }
        public string FilePath { get; set; }
        public eShapeType ShapeType { get; set; }
        public SelectionSet SelectionSet { get; set; }
        public Action ssSelector { get; set; }

        public bool ExportX { get; set; }
        public bool IsYChecked { get; set; }
        public bool ExportZ { get; set; }
        public bool ExportLayer { get; set; }
        public bool ExportColor { get; set; }
        public bool ExportLength { get; set; }
        public bool IsLayerChecked { get; set; }
        public bool IsColorChecked { get; set; }
        public bool IsHandleChecked { get; set; }
        public bool IsTextChecked { get; set; }
        public bool IsTextRotationChecked { get; set; }
        public bool IsRotationChecked { get; set; }
        public bool IsScaleChecked { get; set; }
        public bool IsAreaChecked { get; set; }
        public bool IsBlockNameChecked { get; set; }
        public bool IsAttributesChecked { get; set; }

        /// <summary>
        /// Keeps the polygons picked on screen as the objects to export.
        /// </summary>
        public void GetPolygonFromSS(SelectionSet ss)
        {
            SelectionSet = ss;
        }
    }
}
