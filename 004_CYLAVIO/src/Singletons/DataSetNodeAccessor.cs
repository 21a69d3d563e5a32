using System.Collections.Generic;
using CYLAVIO.Models.Bing;

namespace Singletons
{
    internal static class DataSetNodeAccessor
    {
        internal static Dictionary<long, Node> GetNodes(OsmDataSet dataSet) => dataSet.Nodes;
    }
}
