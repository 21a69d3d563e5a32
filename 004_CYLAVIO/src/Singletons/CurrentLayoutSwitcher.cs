using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurrentLayoutSwitcher
    {
        internal static void SetCurrentLayout(LayoutManager manager, string layoutName) => manager.CurrentLayout = layoutName;
        internal static void Write(LayoutManager manager, string layoutName) => manager.CurrentLayout = layoutName;
    }
}
