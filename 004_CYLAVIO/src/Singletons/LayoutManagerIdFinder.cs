using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutManagerIdFinder
    {
        internal static ObjectId GetLayoutId(LayoutManager manager, string name) => manager.GetLayoutId(name);
    }
}
