using System.Collections.Generic;
using CYLAVIO.Models.Bing;

namespace Singletons
{
    internal static class OsmFeatureGroupCurrentReader
    {
        internal static KeyValuePair<string, List<OsmFeature>> GetCurrent(IEnumerator<KeyValuePair<string, List<OsmFeature>>> enumerator) => enumerator.Current;
    }
}
