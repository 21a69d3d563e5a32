using CYLAVIO.Models.Bing;
using CYLAVIO.ViewModels.Bing_VMs;

public partial class OsmFeatureDrawer
{
    /// <summary>
    /// The import options of an OSM category, by its tag key; null for a category that has none,
    /// so its features are not drawn.
    /// </summary>
    OsmLayerOption GetOfficialImports(string category)
    {
        switch (category)
        {
            case "building": return config.BuildingsOptions;
            case "railway": return config.RailwaysOptions;
            case "highway": return config.RoadsOptions;
            case "water": return config.WaterBodyOptions;
            case "waterway": return config.WaterwaysOptions;
            case "amenity": return config.AmenityOptions;
            case "barrier": return config.BarrierOptions;
            case "leisure": return config.LeisureOptions;
            case "natural": return config.NaturalOptions;
            case "landuse": return config.LandUseOptions;
            default: return null;
        }
    }

    /// <summary>A way is a ring when its last node is its first one again.</summary>
    static bool IsClosed(OsmFeature feature)
    {
        int last = feature.Nodes.Count - 1;
        return last > 1
            && feature.Nodes[0].Latitude == feature.Nodes[last].Latitude
            && feature.Nodes[0].Longitude == feature.Nodes[last].Longitude;
    }
}
