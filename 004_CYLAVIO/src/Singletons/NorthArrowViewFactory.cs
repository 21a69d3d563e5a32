using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class NorthArrowViewFactory
    {
        internal static NA_View CreateView() => new NA_View();
    }
}
