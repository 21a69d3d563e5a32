namespace Singletons
{
    internal static class EmptyLegendViewFactory
    {
        internal static CYLAVIO.Views.Cartography_Views.LegendView CreateView() => new CYLAVIO.Views.Cartography_Views.LegendView();
    }
}
