using CYLAVIO.Models.Bing;

namespace Singletons
{
    internal static class OsmFileDeserializer
    {
        internal static OsmDataSet Deserialize(OsmSerializer serializer, string path) => serializer.SerializeOsmData(path);
    }
}
