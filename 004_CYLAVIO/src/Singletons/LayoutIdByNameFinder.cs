using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutIdByNameFinder
    {
        internal static ObjectId GetLayoutId(string name) => LayoutManager.Current.GetLayoutId(name);
    }
}
