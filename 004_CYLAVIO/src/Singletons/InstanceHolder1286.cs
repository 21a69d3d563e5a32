using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder1286
    {
        internal static List<LabelPair> GetLabelPairs(Profile profile) => profile.LabelPairs;
    }
}
