using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SharedHolder025
    {
        internal static string GetCurrentLayout(LayoutManager manager) => manager.CurrentLayout;
    }
}
