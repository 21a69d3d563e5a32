using System;
using System.Collections.Generic;
using System.Windows.Media;
using SharpKml.Dom.GX;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class ScaleBarVM
    {
        public ScaleBarVM(bool justSelect = false)
        {
        }
        public ScaleBarVM(ObjectId id, bool isToBeModified, string styleName, int nDiv, int nSDiv, double length, string units, string position, double scale, double textHeight)
        {
        }
        public double BarHeight { get; set; }
        public Action Close { get; set; }
        public bool HasInsertionPoint { get; set; }
        public ImageSource ImageSource { get; set; }
        public Point3d InsertionCoordinates { get; set; }
        public string LineStyle { get; set; }
        public double ScaleFactor { get; set; }
        public string ScaleText { get; set; }
        public int SegmentCount { get; set; }
        public bool SelectBtnClicked { get; set; }
        public double SizeMultiplier { get; set; }
        public double TextHeight { get; set; }
        public string TextStyle { get; set; }
        public double UnitLength { get; set; }
        public List<string> locations { get; set; }
        public int nSegment { get; set; }
        public int nSubSegment { get; set; }
        public double scale { get; set; }
        public double selectedLength { get; set; }
        public string selectedLocation { get; set; }
        public string selectedUnit { get; set; }
        public List<string> units { get; set; }
    }
}
