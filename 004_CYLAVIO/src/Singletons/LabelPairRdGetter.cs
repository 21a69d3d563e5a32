using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class LabelPairRdGetter
    {
        internal static double Get(LabelPair pair) => pair.RD;
        internal static double GetOffset(LabelPair pair) => pair.RD;
        internal static double GetValue(LabelPair pair) => pair.RD;
        internal static double Read(LabelPair pair) => pair.RD;
        internal static double ReadFirstValue(LabelPair pair) => pair.RD;
    }
}
