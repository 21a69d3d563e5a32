using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileLabelPairsReader
    {
        internal static List<LabelPair> GetLabelPairs(Profile profile) => profile.LabelPairs;
    }
}
