using CYLAVIO.Models.Bing;

namespace Singletons
{
    internal static class InstanceHolder394
    {
        internal static OsmDataSet Deserialize(OsmSerializer serializer, string path) => serializer.SerializeOsmData(path);
    }
}
