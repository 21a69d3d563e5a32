using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutPaperUnitsGetter
    {
        internal static PlotPaperUnit GetLayoutState(Layout layout) => layout.PlotPaperUnits;
    }
}
