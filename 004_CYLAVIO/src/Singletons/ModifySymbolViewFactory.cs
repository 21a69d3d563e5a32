using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ModifySymbolViewFactory
    {
        internal static CYLAVIO.Views.Cartography_Views.ModifySymbol_view CreateView(ObjectId id) => new CYLAVIO.Views.Cartography_Views.ModifySymbol_view(id);
    }
}
