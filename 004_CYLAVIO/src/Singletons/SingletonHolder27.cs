using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder27
    {
        internal static List<LabelPair> GetLabelPairs(Profile profile) => profile.getIntDistPairs();
    }
}
