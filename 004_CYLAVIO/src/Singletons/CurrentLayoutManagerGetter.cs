using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurrentLayoutManagerGetter
    {
        internal static LayoutManager GetCurrent() => LayoutManager.Current;
        internal static LayoutManager GetLayoutManager() => LayoutManager.Current;
    }
}
