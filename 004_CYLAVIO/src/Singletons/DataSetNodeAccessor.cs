using System.Collections.Generic;
using CYLAVIO.Models.Bing;

namespace Singletons
{
    internal static class DataSetNodeAccessor
    {
        internal static List<OsmNode> GetNodes(OsmDataSet dataSet) => dataSet.Nodes;
    }
}
