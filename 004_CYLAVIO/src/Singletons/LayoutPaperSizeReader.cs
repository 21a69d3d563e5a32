using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutPaperSizeReader
    {
        internal static System.Windows.Size GetPageSize(Layout layout) => new System.Windows.Size(layout.PlotPaperSize.X, layout.PlotPaperSize.Y);
    }
}
