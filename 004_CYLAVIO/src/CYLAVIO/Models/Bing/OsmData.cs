using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace CYLAVIO.Models.Bing
{
    /// <summary>
    /// An OpenStreetMap XML export as read by XmlSerializer: its nodes, ways and relations.
    /// </summary>
    [XmlRoot("osm")]
    public class OsmData
    {
        [XmlElement("node")]
        public List<Node> Nodes { get; set; }
        [XmlElement("way")]
        public List<Way> Ways { get; set; }
        [XmlElement("relation")]
        public List<Relation> Relations { get; set; }
    }

    public class Tag
    {
        [XmlAttribute("k")]
        public string Key { get; set; }
        [XmlAttribute("v")]
        public string Value { get; set; }
    }

    public class Node
    {
        [XmlAttribute("id")]
        public long Id { get; set; }
        [XmlAttribute("lat")]
        public double Latitude { get; set; }
        [XmlAttribute("lon")]
        public double Longitude { get; set; }
        [XmlElement("tag")]
        public List<Tag> Tag { get; set; }
    }

    public class NodeReference
    {
        [XmlAttribute("ref")]
        public long Ref { get; set; }
    }

    public class Way
    {
        [XmlAttribute("id")]
        public long Id { get; set; }
        [XmlElement("nd")]
        public List<NodeReference> NodeReferences { get; set; }
        [XmlElement("tag")]
        public List<Tag> Tag { get; set; }
    }

    public class Relation
    {
        [XmlAttribute("id")]
        public long Id { get; set; }
        [XmlElement("tag")]
        public List<Tag> Tag { get; set; }
    }

    /// <summary>
    /// The latitude and longitude span of a feature's nodes.
    /// </summary>
    public class OsmBounds
    {
        public double minLat { get; set; }
        public double maxlat { get; set; }
        public double minLon { get; set; }
        public double maxLon { get; set; }
    }

    /// <summary>
    /// One mapped object: its kind (the key of its first tag other than the name), name, tags and
    /// the nodes of its outline in order.
    /// </summary>
    public class OsmFeature
    {
        public long Id { get; set; }
        public string Source { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public Dictionary<string, string> Tags { get; set; } = new Dictionary<string, string>();
        public List<Node> Nodes { get; set; } = new List<Node>();
        public OsmBounds BoundingBox { get; set; }
    }

    /// <summary>
    /// The nodes of an export by id, and its features filed by kind, then by the value of that tag.
    /// </summary>
    public class OsmDataSet
    {
        public Dictionary<long, Node> Nodes { get; } = new Dictionary<long, Node>();
        public Dictionary<string, Dictionary<string, List<OsmFeature>>> categorizedFeatures { get; } = new Dictionary<string, Dictionary<string, List<OsmFeature>>>();

        /// <summary>
        /// Files an entity with its tags; its node references are looked up among the nodes added
        /// before it (an isolated node stands for itself). An entity without tags has no kind and
        /// is not filed.
        /// </summary>
        public void AddEntity(List<Tag> tags, long id, string source, List<long> nodeRefs)
        {
            if (tags == null || tags.Count == 0) return;
            OsmFeature feature = new OsmFeature { Id = id, Source = source };
            foreach (Tag tag in tags) feature.Tags[tag.Key] = tag.Value;
            feature.Tags.TryGetValue("name", out string name);
            feature.Name = name;
            Tag kind = tags.FirstOrDefault(t => t.Key != "name") ?? tags[0];
            feature.Type = kind.Key;
            if (nodeRefs != null)
            {
                foreach (long r in nodeRefs)
                    if (Nodes.TryGetValue(r, out Node node)) feature.Nodes.Add(node);
            }
            else if (Nodes.TryGetValue(id, out Node self) && (source == "IsolatedNode" || source == "OSM Annotation"))
            {
                feature.Nodes.Add(self);
            }
            if (feature.Nodes.Count > 0)
            {
                feature.BoundingBox = new OsmBounds
                {
                    minLat = feature.Nodes.Min(n => n.Latitude),
                    maxlat = feature.Nodes.Max(n => n.Latitude),
                    minLon = feature.Nodes.Min(n => n.Longitude),
                    maxLon = feature.Nodes.Max(n => n.Longitude)
                };
            }
            if (!categorizedFeatures.TryGetValue(kind.Key, out Dictionary<string, List<OsmFeature>> byValue))
                categorizedFeatures[kind.Key] = byValue = new Dictionary<string, List<OsmFeature>>();
            string value = kind.Value ?? "";
            if (!byValue.TryGetValue(value, out List<OsmFeature> list))
                byValue[value] = list = new List<OsmFeature>();
            list.Add(feature);
        }
    }
}
