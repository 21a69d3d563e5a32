using System.Collections.Generic;
using System.Drawing;
using Teigha.Geometry;

namespace CYLAVIO.Models.Carto
{
    public class LabelSettings
    {
        public LabelSettings()
        {

        }
        public bool left { get; set; }
        public bool right { get; set; }
        public bool top { get; set; }
        public bool bottom { get; set; }
        public bool isBold { get; set; }
        public bool isItalic { get; set; }
        public double textHeight { get; set; }
        public Font textFont { get; set; }
        public int numberOfDecimal { get; set; }
        public double xInterval { get; set; }
        public double yInterval { get; set; }
        public double xIntervalGL { get; set; }
        public double yIntervalGL { get; set; }
        public bool LabelsToBePlaced { get; set; }
        public double vpWidth { get; set; }
        public double vpHeight { get; set; }
        public Point3d vpCenter { get; set; }
        public bool DrawGridLines { get; set; }
        public double tickLength { get; set; }
        public int totalSheets { get; set; }
        public int firstSheet { get; set; }
        public List<int> Exsheets { get; set; }
        public bool showMapNumber { get; set; }
        public bool mapNumber { get; set; }
        public bool showMapIndex { get; set; }
        public bool locateMapIndex { get; set; }
        public double texScale { get; set; }
        public bool showScale { get; set; }
        public bool locateScale { get; set; }
        public bool showGrid { get; set; }
        public double pageWidth { get; set; }
        public double pageHeight { get; set; }
        public Point3d mapOrigin { get; set; }
        public bool showLegend { get; set; }
    }
}
