using System.Collections.Generic;

namespace CYLAVIO.Models.Bing
{
    /// <summary>Reply of the map service's REST API (elevations, bounding box), read with Json.NET.</summary>
    public class RootObject
    {
        public List<ResourceSet> resourceSets { get; set; }
    }

    public class ResourceSet
    {
        public List<Resource> resources { get; set; }
    }

    public class Resource
    {
        public List<double> bbox { get; set; }
        public List<double> elevations { get; set; }
    }
}
