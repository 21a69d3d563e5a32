using System;
using System.Collections.Generic;
using System.Windows.Media;
using SharpKml.Dom.GX;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    /// <summary>
    /// The scale bar's settings. The dialog edits the length, segment counts, unit, label location,
    /// scale and text height; the bar's writer (SymbolPlacer.InsertScaleBar) reads the same values
    /// under the names it stores them by: UnitLength, SegmentCount and ScaleText.
    /// </summary>
    public class ScaleBarVM
    {
        public ScaleBarVM(bool justSelect = false)
        {
            JustSelect = justSelect;
            units = new List<string> { "m", "km" };
            locations = new List<string> { "Above", "Below" };
            ScaleFactor = 1;
            TextStyle = Settings.TextStyles.ScaleBarTS;
            LineStyle = "Continuous";
        }
        /// <summary>Opens on a placed bar, which the new one replaces.</summary>
        public ScaleBarVM(ObjectId id, bool isToBeModified, string styleName, int nDiv, int nSDiv, double length, string units, string position, double scale, double textHeight) : this()
        {
            Id = id;
            IsToBeModified = isToBeModified;
            TextStyle = styleName;
            nSegment = nDiv;
            nSubSegment = nSDiv;
            selectedLength = length;
            selectedUnit = units;
            selectedLocation = position;
            this.scale = scale;
            TextHeight = textHeight;
        }
        public double BarHeight { get; set; }
        public Action Close { get; set; }
        public bool HasInsertionPoint { get; set; }
        public ObjectId Id { get; set; }
        public ImageSource ImageSource { get; set; }
        public Point3d InsertionCoordinates { get; set; }
        public bool IsToBeModified { get; set; }
        public bool JustSelect { get; set; }
        public string LineStyle { get; set; }
        public double ScaleFactor { get; set; }
        public string ScaleText { get => scale.ToString(); set => scale = Convert.ToDouble(value); }
        public int SegmentCount { get => nSegment; set => nSegment = value; }
        public bool SelectBtnClicked { get; set; }
        public double SizeMultiplier { get; set; }
        public double TextHeight { get; set; }
        public string TextStyle { get; set; }
        public double UnitLength { get => selectedLength; set => selectedLength = value; }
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
