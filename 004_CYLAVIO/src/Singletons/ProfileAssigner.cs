using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileAssigner
    {
        internal static void Assign(XSection section, double interval, int index) => section.setLabelPairsParallel(interval, index);
        internal static void Invoke(XSection section, double interval, int index) => section.setLabelPairsParallel(interval, index);
        internal static void SetLabelPairsParallel(XSection section, double interval, int index) => section.setLabelPairsParallel(interval, index);
    }
}
