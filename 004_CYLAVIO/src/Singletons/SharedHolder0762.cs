using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SharedHolder0762
    {
        internal static ObjectId GetLayoutId(string name) => LayoutManager.Current.GetLayoutId(name);
    }
}
