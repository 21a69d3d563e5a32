namespace Singletons
{
    internal static class Holder0774
    {
        internal static CYLAVIO.Views.Cartography_Views.LegendView CreateView() => new CYLAVIO.Views.Cartography_Views.LegendView();
    }
}
