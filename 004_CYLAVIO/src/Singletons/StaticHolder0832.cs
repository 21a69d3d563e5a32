using CYLAVIO.Models.Bing;

namespace Singletons
{
    internal static class StaticHolder0832
    {
        internal static OsmSerializer CreateSerializer() => new OsmSerializer();
    }
}
