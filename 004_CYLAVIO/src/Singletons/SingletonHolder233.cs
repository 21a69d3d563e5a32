using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder233
    {
        internal static PlotPaperUnit GetLayoutState(Layout layout) => layout.PlotPaperUnits;
    }
}
