using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class LabelPairElevationGetter
    {
        internal static double Get(LabelPair pair) => pair.elevation;
        internal static double GetLevel(LabelPair pair) => pair.elevation;
        internal static double GetValue(LabelPair pair) => pair.elevation;
        internal static double ReadSecondValue(LabelPair pair) => pair.elevation;
    }
}
