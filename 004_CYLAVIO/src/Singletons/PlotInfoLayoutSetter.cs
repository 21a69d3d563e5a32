using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotInfoLayoutSetter
    {
        internal static void SetLayout(PlotInfo info, ObjectId layoutId) => info.Layout = layoutId;
    }
}
