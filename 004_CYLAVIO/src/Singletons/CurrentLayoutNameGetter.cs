using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurrentLayoutNameGetter
    {
        internal static string GetCurrentLayout(LayoutManager manager) => manager.CurrentLayout;
    }
}
