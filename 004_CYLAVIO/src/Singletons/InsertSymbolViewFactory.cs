namespace Singletons
{
    internal static class InsertSymbolViewFactory
    {
        internal static CYLAVIO.Views.Cartography_Views.InsertSymbol_View CreateView() => new CYLAVIO.Views.Cartography_Views.InsertSymbol_View();
    }
}
