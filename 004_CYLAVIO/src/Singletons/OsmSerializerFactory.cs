using CYLAVIO.Models.Bing;

namespace Singletons
{
    internal static class OsmSerializerFactory
    {
        internal static OsmSerializer CreateSerializer() => new OsmSerializer();
    }
}
