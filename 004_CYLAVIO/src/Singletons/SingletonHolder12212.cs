namespace Singletons
{
    internal static class SingletonHolder12212
    {
        internal static CYLAVIO.Views.Cartography_Views.InsertSymbol_View CreateView() => new CYLAVIO.Views.Cartography_Views.InsertSymbol_View();
    }
}
