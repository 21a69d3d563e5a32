using System;

namespace CYLAVIO.ViewModels.Bing_VMs
{
    public class OsmImportConfigViewModel
    {
        public OsmLayerOption AmenityOptions { get; set; }
        public OsmLayerOption BarrierOptions { get; set; }
        public OsmLayerOption BuildingsOptions { get; set; }
        public Action CloseAction { get; set; }
        public double LabelHeight { get; set; }
        public OsmLayerOption LandUseOptions { get; set; }
        public string LayerName { get; set; }
        public OsmLayerOption LeisureOptions { get; set; }
        public double MaxLat { get; set; }
        public double MaxLon { get; set; }
        public double MinLat { get; set; }
        public double MinLon { get; set; }
        public OsmLayerOption NaturalOptions { get; set; }
        public OsmLayerOption RailwaysOptions { get; set; }
        public OsmLayerOption RoadsOptions { get; set; }
        public OsmLayerOption WaterBodyOptions { get; set; }
        public OsmLayerOption WaterwaysOptions { get; set; }
    }

    /// <summary>One OSM feature category: the layer its features go to and whether it is imported.</summary>
    public class OsmLayerOption
    {
        public string layerName { get; set; }
        public bool IsOfficial { get; set; }
    }
}
