namespace Singletons
{
    internal static class LabelSegmentsViewFactory
    {
        internal static CYLAVIO.Views.Cartography_Views.LabelSegments_View CreateView() => new CYLAVIO.Views.Cartography_Views.LabelSegments_View();
    }
}
