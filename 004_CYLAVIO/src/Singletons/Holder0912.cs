namespace Singletons
{
    internal static class Holder0912
    {
        internal static CYLAVIO.Views.Cartography_Views.LabelSegments_View CreateView() => new CYLAVIO.Views.Cartography_Views.LabelSegments_View();
    }
}
