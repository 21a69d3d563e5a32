// Stand-in for the CAD host's API (Teigha.DatabaseServices): plot settings (the device, paper and
// scale a layout is plotted with) and the validator that sets them. The stand-in host has no
// printers: a device's media is what the settings name, and a media name that ends in
// "(W_x_H_UNITS)" gives the paper its size.
using System.Collections.Specialized;
using System.Globalization;
using System.Text.RegularExpressions;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public enum PlotPaperUnit { Inches = 0, Millimeters = 1, Pixels = 2 }

    public class PlotSettings : DBObject
    {
        private readonly bool modelType;

        internal PlotSettings() { }
        public PlotSettings(bool modelType) { this.modelType = modelType; }

        public virtual bool ModelType => modelType;
        public string PlotConfigurationName { get; internal set; } = string.Empty;
        public string CanonicalMediaName { get; internal set; } = string.Empty;
        public Point2d PlotPaperSize { get; internal set; }
        public PlotPaperUnit PlotPaperUnits { get; internal set; } = PlotPaperUnit.Millimeters;
        internal PlotType PlotType { get; set; }
        internal bool UseStandardScale { get; set; }
        internal StdScaleType StdScaleType { get; set; }
        internal Extents2d PlotWindowArea { get; set; }
        internal bool PlotCentered { get; set; }
        internal string PlotViewName { get; set; } = string.Empty;
        public string CurrentStyleSheet { get; internal set; } = string.Empty;

        public void CopyFrom(PlotSettings other)
        {
            PlotConfigurationName = other.PlotConfigurationName;
            CanonicalMediaName = other.CanonicalMediaName;
            PlotPaperSize = other.PlotPaperSize;
            PlotPaperUnits = other.PlotPaperUnits;
            PlotType = other.PlotType;
            UseStandardScale = other.UseStandardScale;
            StdScaleType = other.StdScaleType;
            PlotWindowArea = other.PlotWindowArea;
            PlotCentered = other.PlotCentered;
            PlotViewName = other.PlotViewName;
            CurrentStyleSheet = other.CurrentStyleSheet;
        }
    }

    /// <summary>Sets plot settings; the one validator of the host is Current.</summary>
    public class PlotSettingsValidator
    {
        public static PlotSettingsValidator Current { get; } = new PlotSettingsValidator();

        /// <summary>Sets the device, and the media when one is named (null keeps the current one).</summary>
        public void SetPlotConfigurationName(PlotSettings plotSet, string plotDeviceName, string mediaName)
        {
            plotSet.PlotConfigurationName = plotDeviceName ?? string.Empty;
            if (mediaName == null) return;
            plotSet.CanonicalMediaName = mediaName;
            var m = Regex.Match(mediaName, @"\(([\d.]+)_x_([\d.]+)_(MM|Inches|Pixels)\)", RegexOptions.IgnoreCase);
            if (!m.Success) return;
            plotSet.PlotPaperSize = new Point2d(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
            string unit = m.Groups[3].Value.ToUpperInvariant();
            plotSet.PlotPaperUnits = unit == "MM" ? PlotPaperUnit.Millimeters : unit == "INCHES" ? PlotPaperUnit.Inches : PlotPaperUnit.Pixels;
        }

        /// <summary>Reloads the device's lists: the stand-in has no device files to read.</summary>
        public void RefreshLists(PlotSettings plotSet) { }

        /// <summary>The media the device offers: the stand-in's devices offer the media their settings name.</summary>
        public StringCollection GetCanonicalMediaNameList(PlotSettings plotSet)
        {
            var list = new StringCollection();
            if (plotSet.CanonicalMediaName.Length > 0) list.Add(plotSet.CanonicalMediaName);
            return list;
        }

        public void SetPlotPaperUnits(PlotSettings plotSet, PlotPaperUnit units) => plotSet.PlotPaperUnits = units;
        public void SetPlotType(PlotSettings plotSet, PlotType plotType) => plotSet.PlotType = plotType;
        public void SetUseStandardScale(PlotSettings plotSet, bool useStandard) => plotSet.UseStandardScale = useStandard;
        public void SetStdScaleType(PlotSettings plotSet, StdScaleType scaleType) => plotSet.StdScaleType = scaleType;
        public void SetPlotWindowArea(PlotSettings plotSet, Extents2d windowArea) => plotSet.PlotWindowArea = windowArea;
        public void SetPlotCentered(PlotSettings plotSet, bool isCentered) => plotSet.PlotCentered = isCentered;
        public void SetPlotViewName(PlotSettings plotSet, string viewName) => plotSet.PlotViewName = viewName ?? string.Empty;
        public void SetCurrentStyleSheet(PlotSettings plotSet, string styleSheetName) => plotSet.CurrentStyleSheet = styleSheetName ?? string.Empty;
    }
}
