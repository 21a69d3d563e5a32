using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayoutIdFinder
    {
        internal static ObjectId GetLayoutId(string name) => LayoutManager.Current.GetLayoutId(name);
    }
}
